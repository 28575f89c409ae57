/*
 * Pool for health balls that scales each ball and its heal amount with a level, schedules its
 * blink-out and launches it with an impulse.
 */
using UnityEngine;

public class HealthBallSpawner : EzPool<HealthBall, HealthBallSpawner> {
	public float levelScaleBase = 2f;
	public float levelScaleDelta = 0.1f;
	public float levelHealthMultiple = 30f;

	public HealthBall Create (Vector3 position, int level, float lifeTime, Vector3 impulse) {
		// Example: level 5 gives 2 + 5 × 0.1 = 2.5, so the scale is 2.5 and the health is 2.5 × 30
		// = 75.
		var scale = levelScaleBase + level * levelScaleDelta;
		var ball = Create();
		ball.transform.position = position;
		ball.transform.localScale = Vector3.one * scale;
		ball.health = scale * levelHealthMultiple;
		// After lifeTime the ball blinks, then recycles itself.
		ball.Invoke("Blink", lifeTime);

		var rigidbody = ball.GetComponent<Rigidbody>();
		// Clears any leftover velocity so that only the impulse sets the launch.
		rigidbody.velocity = Vector3.zero;
		rigidbody.AddForce(impulse, ForceMode.Impulse);

		return ball;
	}

	public static HealthBall Spawn(Vector3 position, int level, float lifeTime, Vector3 impulse){
		return GetInstance().Create(position, level, lifeTime, impulse);
	}
}
