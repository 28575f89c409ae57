/*
 * Calls StolenBy on the actor with host and successRate, then removes itself.
 */
using UnityEngine;

public class Steal : Effect
{
	public float successRate = 1f;

	public override void Activate ()
	{
		base.Activate ();
		actor.StolenBy (host, successRate);
		Deactivate ();
	}
}
