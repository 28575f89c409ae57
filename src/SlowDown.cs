/*
 * A debuff lasting datum.efficacy seconds; rate 0.5 passes the factor 1 − 0.5 = 0.5 to both
 * StartSlowDown and StopSlowDown.
 */
using UnityEngine;

public class SlowDown : Debuff
{
	public float rate = 0.5f;

	protected override void OnStart()
	{
		duration = datum.efficacy;
		base.OnStart();
	}

	public override void Activate()
	{
		base.Activate();
		actor.StartSlowDown (1f - rate);
	}

	public override void Deactivate()
	{
		actor.StopSlowDown (1f - rate);
		base.Deactivate();
	}
}
