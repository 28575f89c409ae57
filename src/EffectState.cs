/*
 * Shows an effect's sprite on this Image and on a "Cover" child, with the cover's fill set from
 * progress clamped to 0..1.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectState : MonoBehaviour
{
	Image icon;
	Image cover;
	float step;

    void Awake()
    {
		icon = GetComponent<Image>();
		cover = transform.Find("Cover").GetComponent<Image>();
    }

	public void Init(string propName)
	{
		var sprite = GameManager.instance.GetEffectIcon(propName);
		icon.sprite = sprite;
		cover.sprite = sprite;
	}

	public void UpdateProgress(float amount)
	{
		cover.fillAmount = Mathf.Clamp01(amount);
	}
}
