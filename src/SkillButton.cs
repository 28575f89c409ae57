using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// HUD button for the player's skill. Each frame it copies the skill icon. A cover fills by the
/// remaining cooldown fraction and shows the seconds left, hidden once ready.
/// </summary>
public class SkillButton : MonoBehaviour {

	private Image icon;
	private Image cover;
	private Text cooldown;

	private void Start()
	{
		icon = transform.Find("Icon").GetComponent<Image>();
		cover = transform.Find("Cover").GetComponent<Image>();
		cooldown = cover.transform.Find("Cooldown").GetComponent<Text>();
	}

	private void Update()
	{
		if (GameController.GetInstance().player != null) {
			icon.sprite = GameController.GetInstance().player.skillIcon;
			icon.type = Image.Type.Simple;
			// With a 10-second cooldown and 2.5 seconds left, the cover is a quarter filled and
			// shows 2.5.
			cover.fillAmount = GameController.GetInstance().player.skillCast.progress;
			cooldown.text = GameController.GetInstance().player.skillCast.cooldown.ToString("F1");
			cover.gameObject.SetActive(cover.fillAmount > 0);
		}
	}
}
