using UnityEngine;

/// <summary>
/// Base for homing projectiles. Track starts it at the host plus offset. FixedUpdate then steers
/// the rigidbody at the target and recycles once the target is dying or dead. Overlapping the
/// target calls OnHit, which stops the body and recycles. By default Recycle destroys the object,
/// and subclasses override it to pool instead.
/// </summary>
public class Projectile : MonoBehaviour {

	public Vector3 offset;

	protected Rigidbody body;
	protected Actor host;
	protected Actor target;

	private void Awake()
	{
		OnAwake();
	}
	/// <summary>
	/// Subclasses override this, not Awake, to add their own setup after the rigidbody is cached.
	/// </summary>
	protected virtual void OnAwake ()
	{
		body = GetComponent<Rigidbody>();
	}

	public virtual void Track(Actor host, Actor target)
	{
		this.host = host;
		this.target = target;
		transform.position = host.transform.position + offset;
	}

	private void FixedUpdate()
	{
		if (target != null) {
			if (target.dying || target.dead) {
				Recycle();
			} else {
				// Always at least three times the base move speed, so a moving target is caught up
				// with.
				var speed = Mathf.Max(target.speed, Actor.moveSpeed) * 3;
				if (body != null) {
					body.velocity = (target.transform.position - transform.position).normalized * speed;
				}
			}
		}
	}

	private void OnTriggerStay(Collider collision)
	{
		var hitActor = collision.GetComponent<Actor>();
		// This fires every physics step while overlapping, so recycling must clear the target to
		// stop repeat hits.
		if (target != null && hitActor != null && target == hitActor) {
			OnHit();
		}
	}

	protected virtual void OnHit()
	{
		body.velocity = Vector3.zero;
		body.Sleep();
		Recycle();
	}

	public virtual void Recycle()
	{
		Destroy(gameObject);
	}
}
