/*
 * Drives the player's attacks. A coroutine rescans every 0.1 seconds for the nearest actor within
 * attack range and locks it as the current target. Locking sets the marker off on the old actor
 * and on for the new one. Each frame Update sends at most one action with that target, which may
 * be null. Stone throw takes priority, then prop use, then the skill.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections;

[RequireComponent(typeof(Player))]
public class PlayerCast : MonoBehaviour {

	private const float scanInterval = 0.1f;

	private Player player;
	private Actor target;
	/// <summary>
	/// Reused each loop so the scan does not allocate a new wait object every 0.1 seconds.
	/// </summary>
	private WaitForSeconds waitForScan = new WaitForSeconds(scanInterval);
	/// <summary>
	/// Reusable buffer for the nearest-actor search.
	/// </summary>
	private Collider[] scanActors = new Collider[5];

	private void Awake()
	{
		player = GetComponent<Player>();
		StartCoroutine(ScanLoop());
	}

	private void Update()
	{
		if (CrossPlatformInputManager.GetButtonDown("Kill") || Input.GetKeyDown(KeyCode.Space)) {
			player.ThrowStone(target);
		} else if (CrossPlatformInputManager.GetButtonDown("Prop1") || Input.GetKeyDown(KeyCode.Z)) {
			player.UseProp(target);
		} else if (CrossPlatformInputManager.GetButtonDown("Skill") || Input.GetKeyDown(KeyCode.X)) {
			player.CastSkill(target);
		}
	}

	private IEnumerator ScanLoop()
	{
		while (true) {
			// Disabling this component (the player dying) does not stop the loop, so it skips the
			// scan until re-enabled.
			if (enabled) {
				Scan();
			}
			yield return waitForScan;
		}
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.DrawWireSphere(transform.position, Actor.attackRange);
	}

	private void Scan()
	{
		// The radius matches the gizmo sphere drawn when selected.
		var target = transform.FindNearestNonAlloc<Actor>(Actor.attackRange, scanActors, GameManager.instance.roleLayerMask);
		Lock(target);
	}

	private void Lock(Actor actor)
	{
		// Markers change only when the target changes, so repeat scans finding the same actor do
		// nothing.
		if (target != actor) {
			if (target != null) {
				target.SetLocked(false);
			}
			target = actor;
			if (target != null) {
				target.SetLocked(true);
			}
		}
	}
}
