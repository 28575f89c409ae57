/*
 * A four-second debuff. Once per second, checked on each tick, the host hurts the actor by 100 ×
 * datum.efficacy. If that drops health to 0 or below, the actor dies and the host is credited with
 * the kill.
 */
using UnityEngine;

public class Poison : Debuff
{
	float dps;
	float time;
	bool isPlayer;

	protected override void OnStart()
	{
		duration = 4f;
		dps = 100f * datum.efficacy;
		base.OnStart ();
	}

	public override void Activate()
	{
		base.Activate();
		isPlayer = actor is Player;
		actor.StartPoison ();
	}

	public override void Deactivate()
	{
		actor.StopPoison ();
		base.Deactivate();
	}

	protected override void OnProgress ()
	{
		base.OnProgress ();
		if (Time.time - time >= 1f)
		{
			actor.Hurt (dps, host);
			if (isPlayer) {
				actor.PlaySound("poison");
			}

			if (actor.health <= 0) {
				actor.Die();
				host.OnKill(actor, true);
			}
			time = Time.time;
		}
	}
}
