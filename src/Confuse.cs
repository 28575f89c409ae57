/*
 * A debuff lasting datum.efficacy seconds that confuses the actor; duration is set before
 * base.OnStart computes the step.
 */
using UnityEngine;

public class Confuse : Debuff
{
	protected override void OnStart()
	{
		duration = datum.efficacy;
		base.OnStart();
	}

	public override void Activate()
	{
		base.Activate();
		actor.StartConfuse();
	}

	public override void Deactivate()
	{
		actor.StopConfuse();
		base.Deactivate();
	}
}
