/*
 * A buff lasting datum.efficacy seconds that starts the actor's sneak, plays a sound for the
 * player, and stops the sneak when it ends.
 */
using UnityEngine;

public class Sneak : Buff
{
	protected override void OnStart()
	{
		duration = datum.efficacy;
		base.OnStart();
	}

	public override void Activate()
	{
		base.Activate();
		actor.StartSneak ();
		if (actor is Player) {
			actor.PlaySound("sneak");
		}
	}

	public override void Deactivate()
	{
		actor.StopSneak ();
		base.Deactivate();
	}
}
