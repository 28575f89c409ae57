/*
 * Pools experience balls. Every spawnInterval, while fewer than maxExpBalls are out, it places one
 * inside a random box collider under "Areas". expBallCount rises in Create and falls in Recycle,
 * which keeps the cap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExpBallSpawner : EzPool<ExpBall, ExpBallSpawner>
{

	public int maxExpBalls = 50;
	public float minScale = 1f;
	public float maxScale = 1.5f;
	public float expMultiple = 1f;
	public float spawnInterval = 0.5f;

	Bounds[] bounds;
	int expBallCount = 0;

	Bounds randomBounds {
		get {
			return bounds [Random.Range (0, bounds.Length)];
		}
	}

	void Awake ()
	{
		var areas = transform.Find ("Areas");
		var colliders = areas.GetComponentsInChildren<BoxCollider> ();
		bounds = new Bounds[colliders.Length];
		for (var i = 0; i < colliders.Length; i++) {
			bounds [i] = colliders [i].bounds;
		}
	}

	void Start ()
	{
		StartCoroutine (SpawnLoop ());
	}

	IEnumerator SpawnLoop ()
	{
		while (true) {
			yield return new WaitForSeconds (spawnInterval);
			if (expBallCount < maxExpBalls) {
				// The float Random.Range includes both ends, so the scale lies anywhere from
				// minScale to maxScale.
				var scale = Random.Range (minScale, maxScale);
				// Exp follows size: a scale of 1.2 with expMultiple 1 gives exp 1.2.
				var exp = scale * expMultiple;
				Create (randomBounds.RandomPosition (), scale, exp);
			}
		}
	}

	public ExpBall Create(Vector3 position, float scale, float exp) {
		var ball = Create ();
		ball.transform.position = position;
		ball.transform.localScale = Vector3.one * scale;
		ball.exp = exp;

		expBallCount++;

		return ball;
	}

	public override void Recycle (ExpBall ball)
	{
		base.Recycle (ball);
		expBallCount--;
	}
}
