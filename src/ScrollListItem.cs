/*
 * Stores the index given to Init, then runs OnInit, which by default names the object index+1, so
 * 0 becomes 1.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class ScrollListItem : MonoBehaviour
{	
	public int index;
	
	public virtual void Init(int index)
	{
		this.index = index;

        this.OnInit();
	}

    protected virtual void OnInit()
    {
        this.name = (this.index + 1).ToString();
    }
}
