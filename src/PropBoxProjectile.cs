using UnityEngine;

/// <summary>
/// On hitting its target, gives it a prop chosen the same way as PropBox. Types it already holds or
/// has as an active Buff are left out, with a random fallback if none remain.
/// </summary>
public class PropBoxProjectile : Projectile {
	protected override void OnHit ()
	{
		var candidate = GameManager.instance.clonePropTypes;
		if (target.hasProp) {
			candidate.Remove(target.propType);
		}
		
		var effects = target.GetComponents<Effect>();
		foreach (var item in effects) {
			if (item is Buff) {
				candidate.Remove(item.GetType());
			}
		}
		
		if (candidate.Count > 0) {
			target.PickProp(candidate[UnityEngine.Random.Range(0, candidate.Count)]);
		} else {
			target.PickProp(GameManager.instance.randomPropType);
		}
		
		// Base OnHit stops and recycles the projectile, so the prop is given first.
		base.OnHit ();
	}
}
