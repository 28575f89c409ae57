/*
 * Hides the leaderboard and achievement buttons on start and quits the application on back.
 */
using UnityEngine;

public class HomeController : MonoBehaviour {
	void Start () {
		transform.Find("TopRightButtons/Leaderboard").gameObject.SetActive(false);
		transform.Find("TopRightButtons/Achievement").gameObject.SetActive(false);
	}

	void Update(){
		Panel.CheckBackButton(()=> Application.Quit());
	}
}
