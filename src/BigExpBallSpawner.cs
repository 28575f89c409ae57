using UnityEngine;

public class BigExpBallSpawner : EzPool<BigExpBall, BigExpBallSpawner>
{
	public float levelScaleBase = 2f;
	public float levelScaleDelta = 0.1f;
	public float levelExpMultiple = 10;

	/// <summary>
	/// Scale and exp grow with level, e.g. level 5 gives scale 2.5 and exp 25. After lifeTime the
	/// ball blinks, then recycles itself.
	/// </summary>
	public new BigExpBall Create(Vector3 position, int level, float lifeTime, Vector3 impulse) {
		var scale = levelScaleBase + level * levelScaleDelta;
		var ball = Create ();
		ball.transform.position = position;
		ball.transform.localScale = Vector3.one * scale;
		ball.exp = scale * levelExpMultiple;
		ball.Invoke("Blink", lifeTime);

		var rigidbody = ball.GetComponent<Rigidbody> ();
		// Resets the velocity left over from the pooled ball's previous use before applying the
		// new impulse.
		rigidbody.velocity = Vector3.zero;
		rigidbody.AddForce (impulse, ForceMode.Impulse);
		return ball;
	}

	public static BigExpBall Spawn (Vector3 position, int level, float lifeTime, Vector3 impulse) {
		return instance.Create(position, level, lifeTime, impulse);
	}
}
