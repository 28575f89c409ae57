/*
 * A spinning experience pickup that gives exp to any actor touching it and returns to the parent
 * BigExpBallSpawner. Blink, scheduled by the spawner, toggles visibility over nine intervals and
 * then recycles the ball.
 */
using UnityEngine;

public class BigExpBall : AITarget
{
	static readonly float[] intervals = new float[] {
		0.2f, 0.2f, 
		0.1f, 0.1f,
		0.05f, 0.05f, 0.05f, 0.05f, 0.05f
	};

	public float rotateSpeed = 360f;
	public float exp = 10;

	void Update ()
	{
		transform.Rotate (0, rotateSpeed * Time.deltaTime, 0);
	}

	void OnCollisionEnter (Collision collision)
	{
		var actor = collision.gameObject.GetComponent<Actor> ();
		if (actor != null) {
			actor.GainExp (exp);
			if (actor is Player) {
				actor.PlaySound("get_exp_ball");
			}
			Recycle ();
		}
	}

	void Blink ()
	{
		EzTiming.CallAtTimes (intervals.Length, intervals, () => transform.Blink (), 
			Recycle, Segment.Update, GetInstanceID ().ToString ());
	}

	void Recycle ()
	{
		// These steps undo any blink in progress, so a pooled ball comes back visible with no
		// pending Blink.
		transform.Show ();
		CancelInvoke ();
		EzTiming.KillCoroutines (GetInstanceID().ToString());
		GetComponentInParent<BigExpBallSpawner> ().Recycle (this);
	}
}
