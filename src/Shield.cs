/*
 * A buff lasting datum.efficacy seconds that starts the actor's shield, plays a sound for the
 * player, and stops the shield when it ends.
 */
using UnityEngine;

public class Shield : Buff
{
	protected override void OnStart()
	{
		duration = datum.efficacy;
		base.OnStart();
	}

	public override void Activate()
	{
		base.Activate();
		actor.StartShield();
		if (actor is Player) {
			actor.PlaySound("shield");
		}
	}

	public override void Deactivate()
	{
		actor.StopShield();
		base.Deactivate();
	}
}
