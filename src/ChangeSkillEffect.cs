/*
 * A homing projectile that, on reaching its target, attaches a Change component owned by the
 * caster.
 */
using UnityEngine;

public class ChangeSkillEffect : Projectile {

	public override void Track(Actor host, Actor target)
	{
		base.Track(host, target);
	}

	override protected void OnHit ()
	{
		var change = target.gameObject.AddComponent<Change>();
		change.host = host;
		base.OnHit();
	}

	/// <summary>
	/// Clearing host and target and zeroing velocity before pooling stops FixedUpdate steering and
	/// stops later trigger hits.
	/// </summary>
	public override void Recycle()
	{
		host = null;
		target = null;
		body.velocity = Vector3.zero;
		GetComponentInParent<ChangeSkillEffectSpawner>().Recycle(this);
	}
}
