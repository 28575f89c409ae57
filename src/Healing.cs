/*
 * A four-second buff that heals 100 × datum.efficacy once per second, checked on each tick; the
 * player also hears a sound.
 */
using UnityEngine;

public class Healing : Buff
{
	float hps;
	float time;
	bool isPlayer;

	protected override void OnStart()
	{
		duration = 4f;
		hps = 100f * datum.efficacy;
		base.OnStart ();
	}

	public override void Activate()
	{
		base.Activate();
		isPlayer = actor is Player;
		actor.StartHealing ();
	}

	public override void Deactivate()
	{
		actor.StopHealing ();
		base.Deactivate();
	}

	protected override void OnProgress ()
	{
		base.OnProgress ();
		// time starts at 0, so the first tick already heals once the game has run for a second.
		if (Time.time - time >= 1f)
		{
			actor.Heal (hps);
			if (isPlayer) {
				actor.PlaySound("healing");
			}
			time = Time.time;
		}
	}
}
