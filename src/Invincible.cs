/*
 * A three-second buff that sets the actor's invincible flag on activation and clears it on
 * deactivation.
 */
using UnityEngine;

public class Invincible : Buff
{
	protected override void OnAwake()
	{
		base.OnAwake();
		duration = 3f;
	}

	public override void Activate()
    {
		base.Activate();
        if (!actor.invincible)
        {
			actor.invincible = true;
        }
    }

    public override void Deactivate()
    {
        if (actor.invincible)
        {
			actor.invincible = false;
        }
        base.Deactivate();
    }
}
