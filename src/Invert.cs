/*
 * Calls StartInvert on the actor for six seconds, then StopInvert; duration is set in OnAwake, so
 * OnStart sees it.
 */
using UnityEngine;

public class Invert : Debuff
{
	protected override void OnAwake ()
	{
		base.OnAwake();
		duration = 6f;
	}

	public override void Activate ()
	{
		base.Activate ();
		actor.StartInvert ();
	}

	public override void Deactivate ()
	{
		actor.StopInvert ();
		base.Deactivate ();
	}
}
