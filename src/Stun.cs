/*
 * A one-second debuff that calls StartStun on the actor and StopStun when it ends.
 */
using UnityEngine;

public class Stun : Debuff
{
	protected override void OnAwake()
	{
		base.OnAwake();
		duration = 1f;
	}

	public override void Activate()
	{
		base.Activate();
		actor.StartStun ();
	}

	public override void Deactivate()
	{
		actor.StopStun ();
		base.Deactivate();
	}
}
