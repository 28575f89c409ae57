using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reformats the player's kill count every frame using the localized template.
/// </summary>
public class KillsText : MonoBehaviour {
	private Text text;

	void Start () {
		text = GetComponent<Text>();
		Update();
	}
	
	void Update () {
		text.text = string.Format(Localization.GetText("KillsText"), GameController.GetInstance().player.kills);
	}
}
