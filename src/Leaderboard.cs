/*
 * The first child row is the template and keeps its rank image, while clones added for further
 * actors show rank text instead. The coroutine only starts when an ActorSpawner with an Actors
 * child exists. Each pass also writes each actor's zero-based rank and color back to the actor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Ranks all actors by score every half second, growing the row list as needed and tinting rows by
/// rank.
/// </summary>
public class Leaderboard : MonoBehaviour {
	[System.Serializable]
	public class ColorSection:Section<Color, int>{};

	public float updateInterval = 0.5f;

	public ColorSection[] colorSections;

	Transform actorParent;
	Transform firstRecord;

	void Start () {
		if(ActorSpawner.GetInstance() != null){
			actorParent = ActorSpawner.GetInstance().transform.Find("Actors");
		}

		firstRecord = transform.GetChild(0);
		firstRecord.Find("Rank/Image").gameObject.SetActive(true);
		firstRecord.Find("Rank/Text").gameObject.SetActive(false);

		if(actorParent != null){
			StartCoroutine(UpdateRecords());
		}
	}

	void Update () {
	}

	IEnumerator UpdateRecords(){
		while(true){
			// Passing true includes inactive actors in the ranking.
			var actors = actorParent.GetComponentsInChildren<Actor>(true);

			// Starts at the current row count so that only missing rows are added; rows are never
			// removed, only hidden. Example: 3 rows and 5 actors add 2 clones.
			for(var i = transform.childCount; i < actors.Length; i++){
				var clone = GameObject.Instantiate(firstRecord.gameObject);
				clone.transform.SetParent(transform, false);

				clone.transform.Find("Rank/Image").gameObject.SetActive(false);
				clone.transform.Find("Rank/Text").gameObject.SetActive(true);
			}

			Actor.SortByScore(actors);

			for(var i = 0; i < transform.childCount; i++){
				var child = transform.GetChild(i);
				if(i < actors.Length){
					var actor = actors[i];
					actor.rank = i;
					// Rows are looked up by one-based rank, so a section matching 1 colors the top
					// scorer.
					actor.color = Section<Color, int>.GetValue(colorSections, i + 1, IntCondition.Equal, GameManager.instance.randomActorColor);
					child.gameObject.SetActive(true);
					var rankText = child.Find("Rank/Text").GetComponent<Text>();
					rankText.text = (i+1).ToString();
					rankText.color = actor.color;
					var nameText = child.Find("Name").GetComponent<Text>();
					nameText.text = actor.nickname;
					nameText.color = actor.color;
					var scoreText = child.Find("Score").GetComponent<Text>();
					scoreText.text = actor.score.ToString();
					scoreText.color = actor.color;
					// The row background is tinted at 0.3 alpha only for the player and left fully
					// transparent for others.
					child.GetComponent<Image>().color = actors[i].color.NewA(actors[i] is Player ? 0.3f : 0f);
				}else{
					child.gameObject.SetActive(false);
				}
			}

			yield return new WaitForSeconds(updateInterval);
		}
	}
}
