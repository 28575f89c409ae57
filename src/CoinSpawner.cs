/*
 * Pools coins. Every spawnInterval, while fewer than maxCoins are out, it places one inside a
 * random box collider under "Areas". coinCount rises in Create and falls in Recycle.
 */
using UnityEngine;
using System.Collections;

public class CoinSpawner : EzPool<Coin, CoinSpawner>
{
	public int maxCoins = 20;
	public float spawnInterval = 1f;

	Bounds[] bounds;
	int coinCount = 0;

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
			if (coinCount < maxCoins) {
				Create (randomBounds.RandomPosition (), Vector3.one, Vector3.zero);
			}
		}
	}

	public new Coin Create(Vector3 position, Vector3 scale, Vector3 impulse) {
		var coin = Create ();
		// The height comes from the prefab, so only the x and z of the given position are used.
		coin.transform.position = position.NewY (prefab.transform.position.y);
		coin.transform.localScale = scale;

		var rigidbody = coin.GetComponent<Rigidbody> ();
		// A zero impulse leaves the coin kinematic where it was placed. Otherwise the velocity is
		// cleared before the impulse, so a reused coin doesn't keep its old motion.
		if (impulse.magnitude == 0) {
			rigidbody.isKinematic = true;
		} else {
			rigidbody.isKinematic = false;
			rigidbody.velocity = Vector3.zero;
			if (impulse.magnitude > 0)
				rigidbody.AddForce (impulse, ForceMode.Impulse);
		}

		coinCount++;

		return coin;
	}

	public override void Recycle (Coin ball)
	{
		base.Recycle (ball);
		coinCount--;
	}

	public static Coin Spawn (Vector3 position, Vector3 scale, Vector3 impulse) {
		return instance.Create(position, scale, impulse);
	}
}
