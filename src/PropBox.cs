using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Spinning pickup box. When any actor enters it, the actor gets a random prop type it does not
/// already hold and that is not an active Buff on it. The box then goes back to its PropSpawner.
/// </summary>
public class PropBox : AITarget {

	public float rotateSpeed = 360;

	private void Update()
	{
		transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
	}

	private void OnTriggerEnter(Collider collider)
	{
		var actor = collider.gameObject.GetComponent<Actor>();
		if (actor != null) {
			var candidate = GameManager.instance.clonePropTypes;
			if (actor.hasProp) {
				candidate.Remove(actor.propType);
			}

			var effects = actor.GetComponents<Effect>();
			foreach (var item in effects) {
				if (item is Buff) {
					candidate.Remove(item.GetType());
				}
			}

			if (candidate.Count > 0) {
				// Random.Range with ints excludes the upper bound, so every index in the candidate
				// list can be picked.
				actor.PickProp(candidate[UnityEngine.Random.Range(0, candidate.Count)]);
			} else {
				// If every type was excluded, it falls back to any random prop type.
				actor.PickProp(GameManager.instance.randomPropType);
			}

			GetComponentInParent<PropSpawner>().Recycle(this);
		}
	}
}
