/*
 * A spinning health pickup that heals any actor it collides with by its health value, then returns
 * to its HealthBallSpawner pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBall : AITarget {
	public float rotateSpeed = 360f;
	public float health = 30f;

	void Update () {
		transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
	}

	/// <summary>
	/// Nine gaps that shrink from 0.2 to 0.05 seconds, so the blinking speeds up before the ball
	/// recycles.
	/// </summary>
	static readonly float[] intervals = new float[]{0.2f, 0.2f, 0.1f, 0.1f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f};

	public void Blink(){
		EzTiming.CallAtTimes(intervals.Length, intervals, ()=> transform.Blink(), Recycle, Segment.Update, GetInstanceID().ToString());
	}

	void OnCollisionEnter(Collision collision) {
		var actor = collision.gameObject.GetComponent<Actor>();
		if(actor != null){
			actor.Heal(health);
			if(actor is Player){
				actor.PlaySound("get_health_ball");
			}
			Recycle();
		}
	}

	void Recycle(){
		transform.Show();

		// Stops a pending Blink Invoke and the blink timers tagged with this instance's ID, so an
		// early pickup does not later blink or recycle again.
		CancelInvoke();
		EzTiming.KillCoroutines(GetInstanceID().ToString());

		GetComponentInParent<HealthBallSpawner>().Recycle(this);
	}
}
