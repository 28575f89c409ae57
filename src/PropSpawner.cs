/*
 * Pool of prop boxes over fixed spawn points. Start copies the points from the Positions children,
 * then starts a loop that adds a box every spawnInterval while fewer than maxProps exist. Each box
 * takes a free point off the list. Recycling a box decrements the count and puts its point back at
 * the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class PropSpawner : EzPool<PropBox, PropSpawner> {

	public int maxProps = 8;
	public float spawnInterval = 1;
	public GameObject propPrefab;
	public int propCount;

	private IEnumerator SpawnLoop()
	{
		while (true) {
			yield return new WaitForSeconds(spawnInterval);
			if (propCount < maxProps) {
				Create(pickPosition);
			}
		}
	}

	private Transform positions;
	public List<Vector3> spawnPositions;

	private void Start()
	{
		positions = transform.Find("Positions");

		spawnPositions = new List<Vector3>();
		for (int i = 0; i < positions.childCount; i++) {
			spawnPositions.Add(positions.GetChild(i).position);
		}

		StartCoroutine(SpawnLoop());
	}

	private Vector3 pickPosition {
		get {
			// The index runs from 0 up to but not including (childCount - maxProps) / 2; with 20
			// children and maxProps 8, that is 0 to 5. The chosen point is removed so two boxes
			// never share it.
			var randomIndex = UnityEngine.Random.Range(0, (positions.childCount - maxProps ) / 2);
			var pos = spawnPositions[randomIndex];
			spawnPositions.RemoveAt(randomIndex);
			return pos;
		}
	}

	public PropBox Create(Vector3 position)
	{
		var box = Create();
		box.transform.position = position;
		// propCount is kept only through this overload and Recycle; the inherited parameterless
		// Create does not change it.
		propCount++;
		return box;
	}

	public override void Recycle(PropBox prop)
	{
		base.Recycle(prop);
		spawnPositions.Add(prop.transform.position);
		propCount--;
	}
}
