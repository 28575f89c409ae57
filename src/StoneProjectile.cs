using UnityEngine;

/// <summary>
/// A stone lies on the field until an actor without one touches it; a thrown one homes in on its
/// target and attacks it for the thrower.
/// </summary>
public class StoneProjectile : Projectile
{
	private Collider coll;

	protected override void OnAwake()
	{
		base.OnAwake();
		coll = GetComponent<Collider>();
	}

	/// <summary>
	/// Readies a held stone: it takes no part in collisions until it is thrown.
	/// </summary>
	public void Reset()
	{
		host = null;
		target = null;
		coll.enabled = false;
		body.velocity = Vector3.zero;
	}

	public override void Track(Actor host, Actor target)
	{
		coll.enabled = true;
		base.Track(host, target);
	}

	private void OnTriggerEnter(Collider other)
	{
		var actor = other.GetComponent<Actor>();
		// Only a stone lying on the field has no host.
		if (host == null && actor != null && !actor.hasStone && actor.IsValid())
		{
			Recycle();
			actor.PickStone();
		}
	}

	protected override void OnHit()
	{
		host.Attack(target);
		base.OnHit();
	}

	public override void Recycle()
	{
		host = null;
		target = null;
		coll.enabled = true;
		StoneProjectileSpawner.GetInstance().Recycle(this);
	}
}
