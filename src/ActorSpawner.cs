/*
 * Spawns the player and the AI actors under the "Actors" child, each at its own point from
 * "Positions" and with its own color while colors last. Awake reads the smart-AI count and copies
 * the color list. Start grades AI already in the scene, collects spawn points, spawns the player,
 * then starts a coroutine that adds one AI every spawnInterval until Actors holds maxActors
 * children. RecycleActor moves an existing actor to any spawn point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActorSpawner : Singleton<ActorSpawner>
{
	public const int aiGradeCount = 4;
	public const int smartAIGrade = 3;

	public GameObject playerPrefab;
	public GameObject aiPrefab;
	public int maxActors = 12;
	public int smartAICount = 1;
	public float spawnInterval = 0.5f;

	private Transform positions;
	private Transform actors;
	private List<Vector3> spawnPositions = null;
	private List<Color> spawnColors = null;

	private const string ARG_SMART_AI = "smartai@";

	void Awake ()
	{
		// A name such as "smartai@2" sets two smart AI; if the suffix doesn't parse, TryParse sets
		// the count to 0.
		if (GameManager.instance.playerName.StartsWith (ARG_SMART_AI)) {
			var count = GameManager.instance.playerName.Substring (ARG_SMART_AI.Length);
			int.TryParse (count, out smartAICount);
		}
		Debug.Log ("Smart AI: " + smartAICount);

		spawnColors = new List<Color> (GameManager.instance.actorColors);
	}

	void Start ()
	{
		positions = transform.Find ("Positions");
		actors = transform.Find ("Actors");
		for (var i = 0; i < actors.childCount; i++) {
			var ai = actors.GetChild (i).GetComponent<AI> ();
			ai.color = pickColor;
			// The post-decrement gives the smart grade to the first smartAICount actors across
			// Start and SpawnAI. Later actors get a random grade of 0 to 2, because the int
			// Random.Range excludes its upper bound.
			ai.grade = smartAICount-- > 0 ? smartAIGrade : Random.Range (0, smartAIGrade);
			ai.level = ai.grade;
		}

		spawnPositions = new List<Vector3> ();
		for (var i = 0; i < positions.childCount; i++) {
			spawnPositions.Add (positions.GetChild (i).position);
		}

		SpawnPlayer ();
		StartCoroutine (SpawnAI ());
	}

	IEnumerator SpawnAI ()
	{
		while (actors.childCount < maxActors) {
			yield return new WaitForSeconds (spawnInterval);
			var ai = Instantiate (aiPrefab).GetComponent<AI> ();
			ai.transform.SetParent (actors);
			ai.transform.position = pickPosition;
			ai.transform.rotation = Quaternion.Euler (0, 180, 0);
			ai.color = pickColor;
			ai.grade = smartAICount-- > 0 ? smartAIGrade : Random.Range(0, smartAIGrade);
		}
	}

	void SpawnPlayer ()
	{
		var player = Instantiate (playerPrefab).GetComponent<Player> ();
		player.transform.SetParent (actors);
		player.transform.position = pickPosition;
		player.transform.rotation = Quaternion.Euler (0, 180, 0);
		player.color = pickColor;
		GameController.instance.player = player;
	}

	public void RecycleActor (Actor actor)
	{
		actor.transform.position = randomPosition;
		actor.transform.rotation = Quaternion.Euler (0, 180, 0);
	}

	Vector3 randomPosition {
		get {
			return positions.GetChild (Random.Range (0, positions.childCount)).position;
		}
	}

	Vector3 pickPosition {
		get {
			var index = Random.Range (0, spawnPositions.Count);
			var position = spawnPositions [index];
			// Removing the drawn point keeps two spawned actors from sharing a position.
			spawnPositions.RemoveAt (index);
			return position;
		}
	}

	Color pickColor {
		get {
			// Once every listed color is handed out, later actors get a random color that may
			// repeat.
			if (spawnColors.Count == 0) return GameManager.instance.randomActorColor;

			var index = Random.Range (0, spawnColors.Count);
			var color = spawnColors [index];
			spawnColors.RemoveAt (index);
			return color;
		}
	}
}
