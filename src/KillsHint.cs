/*
 * A kill banner that slides in from the left to the centre, waits one second, slides out to the
 * right and then returns to its KillsHintSpawner pool. The steps are chained through iTween
 * callbacks named by string, so OnMoving, OnMoved and OnFinish must keep those names.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillsHint : MonoBehaviour {
	private RectTransform rectTransform;
	private Text killerText;
	private Text deadText;

	private Vector3 inPosition;
	private Vector3 outPosition;
	private Vector3 targetPosition;

	public float inTime = 0.5f;
	public float outTime = 0.5f;

	void Awake(){
		rectTransform = GetComponent<RectTransform>();
		killerText = transform.Find("Killed/Killer").GetComponent<Text>();
		deadText = transform.Find("Killed/Dead").GetComponent<Text>();

		// The off-screen positions are taken from the screen width once, at Awake.
		inPosition = new Vector3(-Screen.width, 0);
		outPosition = new Vector3(Screen.width, 0);
	}

	public void Show(string killerName, Color killerColor, string deadName, Color deadColor){
		killerText.text = killerName;
		killerText.color = killerColor;

		deadText.text = deadName;
		deadText.color = deadColor;

		rectTransform.anchoredPosition = inPosition;
		iTween.ValueTo(gameObject, iTween.Hash("from", inPosition, "to", Vector3.zero, "time", inTime, "easetype", iTween.EaseType.easeOutSine, "onupdate", "OnMoving", "oncomplete", "OnMoved"));
	}

	void OnMoving(Vector3 position){
		rectTransform.anchoredPosition = position;
	}

	void OnMoved(){
		// Snaps to exactly the centre before the outward tween starts from there.
		rectTransform.anchoredPosition = Vector3.zero;
		iTween.ValueTo(gameObject, iTween.Hash("from", Vector3.zero, "to", outPosition, "delay", 1f, "time", outTime, "easetype", iTween.EaseType.easeInSine, "onupdate", "OnMoving", "oncomplete", "OnFinish"));
	}

	void OnFinish(){
		iTween.Stop(gameObject);
		GetComponentInParent<KillsHintSpawner>().Recycle(this);
	}
}
