using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One list entry per prop defined in GameManager.
/// </summary>
public class PropList : ScrollList {

	// Use this for initialization
	private void Awake()
	{
		itemCount = GameManager.instance.allProps.Length;
	}
}
