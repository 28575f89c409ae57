/*
 * Loads the Game scene when the attached button is clicked.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {
	void Start () {
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> GameManager.instance.LoadScene("Game"));
	}
}
