using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Shows the player's prop at propIndex. Each frame it polls the icon; with no prop, it stops
/// tweens and hides the button at zero scale.
/// </summary>
public class PropButton : MonoBehaviour {

	public int propIndex;
	private Image icon;
	public Vector3 shakeAmount = new Vector3(0, 0, 20);

	private void Start()
	{
		icon = transform.Find("Icon").GetComponent<Image>();
		icon.type = Image.Type.Simple;
	}

	private void Update()
	{
		if (GameController.GetInstance().player != null) {
			var prop = GameController.GetInstance().player.GetPropIcon(propIndex);
			if (prop == null) {
				iTween.Stop(gameObject);
				iTween.Stop(icon.gameObject);
				transform.localScale = Vector3.zero;
				icon.transform.localRotation = Quaternion.identity;
				icon.sprite = null;
			} else {
				// The sprite is null only on the first frame after a prop appears, so the pop-in
				// starts once per pickup. On completion iTween calls ShakeIcon on this object.
				if (icon.sprite == null) {
					iTween.ScaleTo(gameObject, iTween.Hash(
						"time", 0.5f,
						"scale", Vector3.one,
						"easetype", iTween.EaseType.easeOutBack,
						"oncomplete", "ShakeIcon"
					));
				}
				icon.sprite = prop;
				icon.type = Image.Type.Simple;
			}
		}
	}

	/// <summary>
	/// Adds a looping local rotation shake that repeats every second after a one-second delay.
	/// </summary>
	private void ShakeIcon()
	{
		var shake = icon.gameObject.AddComponent<TweenShake>();
		shake.time = 1;
		shake.delay = 1;
		shake.loopType = iTween.LoopType.loop;
		shake.shakeType = TweenShake.ShakeType.Rotation;
		shake.amount = shakeAmount;
		shake.localSpace = true;
		shake.resetOnComplete = true;
	}
}
