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
		// The spawner sets the player in its Start, which may come after this one.
		var player = GameController.GetInstance().player;
		if (player != null) {
			text.text = string.Format(Localization.GetText("KillsText"), player.kills);
		}
	}
}
