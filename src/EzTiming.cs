/*
 * Runs float-yielding coroutines on one lazily made object that is kept across scene loads; each
 * yielded value is the absolute time to resume at, since WaitForSeconds returns Time.time plus a
 * delay. RunCoroutine advances a new routine at once, so code before its first yield runs inside
 * the call, and Update advances each routine whose time has come. A finished or throwing routine
 * is removed. CallDelayed and CallAtTimes wrap an action in such a coroutine, and KillCoroutines
 * drops routines by tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum Segment
{
	Update
}

/// <summary>
/// Delayed calls and coroutines that yield the time to resume at, run by one object that outlives
/// scene loads.
/// </summary>
public class EzTiming : MonoBehaviour
{
	private class Routine
	{
		public IEnumerator<float> body;
		public string tag;
		public float resumeAt;
	}

	private static EzTiming runner;

	private List<Routine> routines = new List<Routine>();

	private static EzTiming Runner
	{
		get
		{
			if (runner == null)
			{
				var runnerObject = new GameObject("EzTiming");
				DontDestroyOnLoad(runnerObject);
				runner = runnerObject.AddComponent<EzTiming>();
			}
			return runner;
		}
	}

	public static float WaitForSeconds(float seconds)
	{
		return Time.time + seconds;
	}

	public static void RunCoroutine(IEnumerator<float> coroutine, Segment segment = Segment.Update, string tag = null)
	{
		var routine = new Routine { body = coroutine, tag = tag };
		Runner.routines.Add(routine);
		Runner.Advance(routine);
	}

	public static void CallDelayed(float delay, Action action, Segment segment = Segment.Update, string tag = null)
	{
		RunCoroutine(Delayed(delay, action), segment, tag);
	}

	public static void CallAtTimes(int times, float[] intervals, Action onEach, Action onDone, Segment segment = Segment.Update, string tag = null)
	{
		RunCoroutine(AtTimes(times, intervals, onEach, onDone), segment, tag);
	}

	public static void KillCoroutines(string tag)
	{
		Runner.routines.RemoveAll(routine => routine.tag == tag);
	}

	private static IEnumerator<float> Delayed(float delay, Action action)
	{
		yield return WaitForSeconds(delay);
		action();
	}

	private static IEnumerator<float> AtTimes(int times, float[] intervals, Action onEach, Action onDone)
	{
		for (var i = 0; i < times; i++)
		{
			// Each interval counts from the previous call, and intervals needs at least times
			// entries; with times 0, onDone runs inside RunCoroutine.
			yield return WaitForSeconds(intervals[i]);
			onEach();
		}
		onDone();
	}

	private void Update()
	{
		// A copy is iterated because advancing may add or kill routines; the Contains check skips
		// a routine killed earlier in this frame.
		foreach (var routine in routines.ToArray())
		{
			if (routine.resumeAt <= Time.time && routines.Contains(routine))
			{
				Advance(routine);
			}
		}
	}

	// A coroutine that throws is dropped, so it doesn't throw again every frame.
	private void Advance(Routine routine)
	{
		try
		{
			if (routine.body.MoveNext())
			{
				routine.resumeAt = routine.body.Current;
				return;
			}
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		routines.Remove(routine);
	}
}
