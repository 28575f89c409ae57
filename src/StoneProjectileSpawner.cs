using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps up to maxStones stones lying on the field, each at a random point of the areas.
/// </summary>
public class StoneProjectileSpawner : EzPool<StoneProjectile, StoneProjectileSpawner>
{
	public int maxStones = 10;
	public float spawnInterval = 1f;

	Bounds[] bounds;

	void Awake()
	{
		var colliders = transform.Find("Areas").GetComponentsInChildren<BoxCollider>();
		bounds = new Bounds[colliders.Length];
		for (var i = 0; i < colliders.Length; i++)
		{
			bounds[i] = colliders[i].bounds;
		}
	}

	void Start()
	{
		StartCoroutine(SpawnLoop());
	}

	IEnumerator SpawnLoop()
	{
		while (true)
		{
			yield return new WaitForSeconds(spawnInterval);
			// Held stones sit on an actor and thrown ones fly free, so the stones under the
			// spawner are the ones lying on the field.
			if (GetComponentsInChildren<StoneProjectile>().Length < maxStones)
			{
				var stone = Create();
				stone.transform.position = bounds[Random.Range(0, bounds.Length)].RandomPosition().NewY(prefab.transform.position.y);
			}
		}
	}
}
