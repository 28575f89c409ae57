/*
 * A spinning coin that any actor can collect. Only the player gains a coin and hears a sound, and
 * the coin goes back to the parent CoinSpawner.
 */
using UnityEngine;

public class Coin : AITarget
{
	public float rotateSpeed = 360f;

	void Update ()
	{
		transform.Rotate (0, rotateSpeed * Time.deltaTime, 0);
	}

	void OnCollisionEnter (Collision collision)
	{
		var actor = collision.gameObject.GetComponent<Actor> ();
		if (actor != null) {
			if (actor is Player) {
				GameManager.instance.GainCoins (1, "Game");
				actor.PlaySound("get_coin");
			}
			GetComponentInParent<CoinSpawner> ().Recycle (this);
		}
	}
}
