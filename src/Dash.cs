/*
 * Makes the actor dash at speed for duration seconds, then stops the dash with a 0.15 argument and
 * removes itself.
 */
using UnityEngine;

public class Dash : Effect
{
	public float speed = 15f;
	public float duration = 0.5f;

	public override void Activate ()
	{
		base.Activate ();
		actor.StartDash (speed);
		if (actor is Player) {
			actor.PlaySound("dash");
		}
		Invoke ("Deactivate", duration);
	}

	public override void Deactivate ()
	{
		base.Deactivate();
		actor.StopDash (0.15f);
	}
}
