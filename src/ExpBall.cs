/*
 * A spinning experience pickup. Any actor entering its trigger gains exp, the player also hears a
 * sound, and the ball returns to the parent ExpBallSpawner.
 */
using UnityEngine;

public class ExpBall : AITarget
{
	public float rotateSpeed = 360f;
	public float exp = 10;

	void Update ()
	{
		transform.Rotate (0, rotateSpeed * Time.deltaTime, 0);
	}

	void OnTriggerEnter (Collider collider)
	{
		var actor = collider.gameObject.GetComponent<Actor> ();
		if (actor != null) {
			actor.GainExp (exp);
			if (actor is Player) {
				actor.PlaySound("get_exp_ball");
			}
			Recycle ();
		}
	}

	void Recycle ()
	{
		GetComponentInParent<ExpBallSpawner> ().Recycle (this);
	}
}
