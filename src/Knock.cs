/*
 * Knocks the actor by force with a 0.5 argument, then removes itself.
 */
using UnityEngine;

public class Knock : Effect
{
	public Vector3 force;

	public override void Activate ()
	{
		base.Activate ();
		actor.Knock (force, 0.5f);
		Deactivate ();
	}
}
