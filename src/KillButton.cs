/*
 * Each frame shows the Cover image while the player holds no stone and hides it once one is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillButton : MonoBehaviour {
	public int propIndex;

	Image icon;
	Image cover;

	void Start () {
		icon = transform.Find("Icon").GetComponent<Image>();
		cover = transform.Find("Cover").GetComponent<Image>();
	}
	
	void Update () {
		if(GameController.GetInstance().player != null){
			cover.gameObject.SetActive(!GameController.GetInstance().player.hasStone);
		}		
	}
}
