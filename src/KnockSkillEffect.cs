using UnityEngine;

/// <summary>
/// Pooled homing knock shot. Cast places it at the host and records host, target and power. Each
/// physics step FixedUpdate steers the rigidbody toward the target and faces it along its velocity.
/// Touching that target adds a Knock that pushes along the shot's forward direction. It then
/// returns to the pool, as it also does once the target is dying or dead.
/// </summary>
public class KnockSkillEffect : MonoBehaviour {

	private Actor host;
	private Actor target;
	private Rigidbody body;
	private Vector3 originScale;

	/// <summary>
	/// Default knock force, overwritten by every Cast.
	/// </summary>
	public float knockPower = 30;

	private void Awake()
	{
		body = GetComponent<Rigidbody>();
		// Captured once so Recycle can restore the scale before the object is pooled again.
		originScale = transform.localScale;
	}

	private void FixedUpdate()
	{
		if (target != null) {
			if (target.dying || target.dead) {
				Recycle();
			} else {
				// At least three times the base move speed: a target moving at 5 with moveSpeed 4
				// gives 15.
				var speed = Mathf.Max(target.speed, Actor.moveSpeed) * 3;
				body.velocity = (target.transform.position - transform.position).NewY(0).normalized * speed;
				body.rotation = Quaternion.LookRotation(body.velocity.normalized);
			}
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		var hitActor = other.GetComponent<Actor>();
		// Only the tracked target triggers the knock; other actors it touches are ignored.
		if (hitActor != null && hitActor == target) {
			var knock = hitActor.gameObject.AddComponent<Knock>();
			knock.host = host;
			knock.force = transform.forward * knockPower;
			Recycle();
		}
	}

	public void Cast(Actor host, Actor target, float knockPower)
	{
		transform.position = host.transform.position;
		this.host = host;
		this.target = target;
		this.knockPower = knockPower;
	}

	private void Recycle()
	{
		// Clearing the target halts steering in FixedUpdate while pooled.
		target = null;
		transform.localScale = originScale;
		KnockSkillEffectSpawner.GetInstance().Recycle(this);
	}
}
