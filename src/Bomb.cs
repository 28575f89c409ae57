/*
 * Pooled timed bomb. Spit puts it at the host and tweens the spark from Head to Tail over the
 * delay. When that tween ends, Explode hides the fuse and plays the blast. It then knocks back and
 * damages every actor in range, less with distance, and credits the host with kills. Last, it
 * returns the bomb to its BombSpawner once the particles finish.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Bomb : MonoBehaviour {

	private const float explodePower = 1000;

	private Actor host;
	private float explodeRadius;
	private float explodeDamage;

	private Transform lead;
	private Transform sparks;
	private Transform head;
	private Transform tail;

	private void Awake()
	{
		// The prefab must have Lead with Sparks, Head and Tail under it; they are found by name
		// once.
		lead = transform.Find("Lead");
		sparks = lead.Find("Sparks");
		head = lead.Find("Head");
		tail = lead.Find("Tail");
	}

	public void Spit(Actor host, float explodeDelay , float explodeRadius, float explodeDamage)
	{
		this.host = host;
		this.explodeRadius = explodeRadius;
		this.explodeDamage = explodeDamage;
		transform.position = host.transform.position;
		lead.gameObject.SetActive(true);
		sparks.position = head.position;
		iTween.MoveTo(sparks.gameObject, iTween.Hash(
			"time", explodeDelay,
			"position", tail.position,
			"easetype", iTween.EaseType.linear,
			"oncomplete", "Explode",
			"oncompletetarget", gameObject
		));
	}

	private void Explode()
	{
		lead.gameObject.SetActive(false);
		var explosion = transform.Find("Explosion").GetComponent<ParticleSystem>();
		explosion.Play(true);
		// Shift binds tighter than OR, so this is the actor layer bit combined with the role layer
		// mask.
		var mask = 1 << GameManager.instance.actorLayer | GameManager.instance.roleLayerMask;
		var cols = Physics.OverlapSphere(transform.position, explodeRadius, mask);
		foreach (var col in cols) {
			var actor = col.GetComponent<Actor>();
			actor.KnockBack(transform.position, explodePower, explodeRadius * 2, "Stand");
			Vector3 dis = transform.position - actor.transform.position;
			// Damage falls off linearly: with damage 100 and radius 4, an actor 1 unit away takes
			// 100 * (4 - 1) / 4 = 75.
			actor.Hurt(explodeDamage * (explodeRadius - dis.magnitude) / explodeRadius, host);
			if (actor.health <= 0) {
				actor.Die();
				// The host can be caught by its own blast but gets no kill credit for itself.
				if (host != actor) {
					host.OnKill(actor, true);
				}
			}
		}

		Invoke("Recycle", explosion.main.duration);
	}

	private void Recycle()
	{
		GetComponentInParent<BombSpawner>().Recycle(this);
	}
}
