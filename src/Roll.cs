/*
 * A ten-second debuff that raises the actor's type by one every interval seconds, timed from
 * activation.
 */
using UnityEngine;

public class Roll : Debuff
{
	float time;
	public float interval = 1f;

	protected override void OnAwake()
	{
		base.OnAwake();
		duration = 10f;
	}

	public override void Activate ()
	{
		base.Activate ();
		time = Time.time;
	}

	protected override void OnProgress()
	{
		base.OnProgress();
		if (Time.time - time >= interval)
		{
			actor.SetType(actor.type + 1);
			time = Time.time;
		}
	}
}
