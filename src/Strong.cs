/*
 * A five-second buff that multiplies attack and defence by scale and tweens the object up to that
 * size. When it ends, it divides them back and tweens the object to normal size.
 */
using UnityEngine;

public class Strong : Buff
{
	public float scale = 2f;
	const float scaleTime = 1f;

	protected override void OnAwake()
	{
		base.OnAwake();
		duration = 5f;
	}

	public override void Activate ()
	{
		base.Activate ();
		actor.attack = actor.attack * scale;
		actor.defence = actor.defence * scale;
		// Stopping first cancels any tween still running, so two tweens don't fight over the
		// scale.
		iTween.Stop (gameObject);
		iTween.ScaleTo (gameObject, iTween.Hash (
            "time", scaleTime, 
            "scale", Vector3.one * scale, 
            "easetype", iTween.EaseType.easeInOutElastic));
	}

	public override void Deactivate ()
	{
		actor.attack = actor.attack / scale;
		actor.defence = actor.defence / scale;
		iTween.Stop (gameObject);
		iTween.ScaleTo (gameObject, iTween.Hash (
            "time", scaleTime, 
            "scale", Vector3.one, 
            "easetype", iTween.EaseType.easeInOutElastic));

		base.Deactivate ();
	}
}
