/*
 * A coin icon that, after a delay, eases its position and scale toward a target each frame. Within
 * 0.5 units it stops and reports its coin amount to the parent FlyingCoins.
 */
using UnityEngine;

public class FlyingCoin : MonoBehaviour
{
    Transform target;
    float speed;
	int coins;

    const float triggerDistance = 0.5f;

    public void FlyTo(Transform target, float delay, float speed, int coins)
    {
        // The fields are set only when the delay ends, so Update leaves the coin still until then.
        EzTiming.CallDelayed(delay, () =>
        {
            this.target = target;
			this.speed = speed;
			this.coins = coins;
		});
    }

    void Update()
    {
        if (target != null)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, target.localScale, Time.deltaTime * speed);
			transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * speed);
			if (Vector3.Distance(transform.position, target.position) < triggerDistance)
			{
				target = null;
				GetComponentInParent<FlyingCoins>().GetCoin(this, coins);
			}
        }
    }
}
