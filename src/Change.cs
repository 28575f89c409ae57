/*
 * Makes the actor take its host's type on start, then removes itself.
 */
using UnityEngine;

public class Change : Effect
{
	public override void Activate ()
	{
		base.Activate ();
		actor.ChangeType(host);
		Deactivate ();
	}
}
