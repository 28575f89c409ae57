/*
 * A level-up hint that fades in while moving to the given position over one second and fades out
 * after half a second. It then stops its tweens, resets its position and returns to its pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpHint : MonoBehaviour {
	public float moveOffsetY = 50f;

	public void Show(Vector3 position){
		iTween.FadeTo(gameObject, 1f, 1f);
		iTween.MoveTo(gameObject, iTween.Hash("time", 1f, "position", position, "easetype", iTween.EaseType.easeOutCirc, "oncomplete", "OnShow"));
	}

	void OnShow(){
		iTween.FadeTo(gameObject, iTween.Hash("time", 0.5f, "alpha", 0, "delay", 0.5f, "oncomplete", "Recycle"));
	}

	public void Recycle(){
		iTween.Stop(gameObject);
		GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		GetComponentInParent<LevelUpHintSpawner>().Recycle(this);
	}
}
