/*
 * An effect that lasts duration seconds. Every tickInterval its progress drops by step from 1
 * toward 0, and the actor's effect icon shows it. At 0 the effect deactivates and hides the icon.
 * Subclasses must set duration before base.OnStart, either in OnAwake or at the top of OnStart.
 */
using UnityEngine;
using System.Collections;

public class DurableEffect : Effect
{
	protected const float tickInterval = 0.1f;

    public float duration;
    private float _progress;
    protected EffectState effectState;
    protected float step;

    protected float progress
    {
        get
        {
            return _progress;
        }
        set
        {
            _progress = value;
            if (effectState != null)
            {
                effectState.UpdateProgress(_progress);
            }
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
		effectState = actor.CreateEffectState(GetType().Name);
		progress = 1;
    }

    protected override void OnStart()
    {
		// For a duration of 4, step is 1 / (4 / 0.1) = 0.025, so progress reaches 0 after 40
		// ticks; a duration of 0 or less deactivates at once.
		step = duration > 0 ? progress / (duration / tickInterval) : 1;
        base.OnStart();
        if (duration > 0) {
			StartCoroutine(Tick());
		} else {
			Deactivate();
		}
    }

    public override void Deactivate()
    {
        if (effectState != null)
        {
            effectState.gameObject.SetActive(false);
        }
        base.Deactivate();
    }

    protected virtual void OnProgress()
    {
		progress -= step;
    }

    IEnumerator Tick()
    {
        while (progress > 0)
        {
			yield return new WaitForSeconds(tickInterval);
            OnProgress();
        }
        Deactivate();
    }
}
