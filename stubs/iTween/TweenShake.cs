// Stand-in for the TweenShake component: shakes rotation by random offsets that die down over "time" after "delay", looping per loopType.
using UnityEngine;

public class TweenShake : iTween
{
	public enum ShakeType { Rotation }

	public float time = 1;
	public float delay;
	public LoopType loopType;
	public ShakeType shakeType;
	public Vector3 amount;
	public bool localSpace;
	public bool resetOnComplete;

	float elapsed;
	bool started;
	Quaternion startRotation;

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!started) {
			started = true;
			startRotation = localSpace ? transform.localRotation : transform.rotation;
		}
		float p = time <= 0 ? 1 : (elapsed - delay) / time;
		if (p < 1) {
			Apply(new Vector3(Shake(amount.x, p), Shake(amount.y, p), Shake(amount.z, p)));
			return;
		}
		if (resetOnComplete) Apply(Vector3.zero);
		elapsed = 0;
	}

	static float Shake(float amount, float p)
	{
		return Random.Range(-amount, amount) * (1 - p);
	}

	void Apply(Vector3 offset)
	{
		if (localSpace) transform.localRotation = startRotation * Quaternion.Euler(offset.x, offset.y, offset.z);
		else transform.rotation = Quaternion.Euler(offset.x, offset.y, offset.z) * startRotation;
	}
}
