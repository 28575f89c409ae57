/*
 * A buff lasting datum.efficacy seconds; rate 0.3 passes the factor 1.3 to both StartSpeedUp and
 * StopSpeedUp.
 */
using UnityEngine;

public class SpeedUp : Buff
{
	public float rate = 0.3f;

	protected override void OnStart()
	{
		duration = datum.efficacy;
		base.OnStart();
	}

	public override void Activate()
	{
		base.Activate();
		actor.StartSpeedUp(1f + rate);
	}

	public override void Deactivate()
	{
		actor.StopSpeedUp(1f + rate);
		base.Deactivate();
	}
}
