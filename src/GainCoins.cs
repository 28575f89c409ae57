/*
 * Plays a reward effect: copies of the first child coin appear at random spots around it, fly to
 * target while shrinking to endScale, and each arrival credits one coin through GameManager.
 * SpawnCoins starts the timed loop, and the scale tween's completion drives the crediting.
 */
using UnityEngine;

public class GainCoins : MonoBehaviour
{
	private static GainCoins _instance;

	public Transform target;

	public float spawnRange = 10;
	public float spawnInterval = 0.05f;
	public float tweenDelay = 0.1f;
	public float moveTime = 1;
	public float scaleTime = 0.5f;
	public float minScale = 2;
	public float maxScale = 4;
	public float endScale = 0.8f;

	private Transform baseCoin;
	private Vector3 targetScale;

	/// <summary>
	/// The first GainCoins found by a scene search is cached and reused.
	/// </summary>
	public static GainCoins GetInstance()
	{
		if(_instance == null)
		{
			_instance = FindObjectOfType<GainCoins>();
		}
		return _instance;
	}

	void Start()
	{
		baseCoin = transform.GetChild(0);
		targetScale = new Vector3(endScale, endScale, endScale);
	}

	public void SpawnCoins(int count)
	{
		EzTiming.RunCoroutine(SpawnLoop(count));
	}

	System.Collections.Generic.IEnumerator<float> SpawnLoop(int count)
	{
		for(int coinCount = 0; coinCount < count; coinCount++)
		{
			// The wait comes before each coin, so the first coin appears after one spawnInterval;
			// 5 coins at 0.05 take 0.25s.
			yield return EzTiming.WaitForSeconds(spawnInterval);

			SpawnCoin();
		}
	}

	private void SpawnCoin()
	{
		GameObject coin = GameObject.Instantiate(baseCoin.gameObject);
		coin.SetActive(true);

		coin.transform.SetParent(transform);
		coin.transform.position = baseCoin.position.ToV2().RandomPositionInSector(spawnRange, 0, 0, 360);
		coin.transform.localScale = Vector3.one * Random.Range(minScale, maxScale);

		iTween.MoveTo(coin, iTween.Hash(
			"position", target.position,
			"time", moveTime,
			"delay", tweenDelay,
			"easetype", iTween.EaseType.easeOutQuart
		));
		// The callback runs on this object with the coin as its argument. With the default values
		// it fires at 0.6s, before the 1.1s move ends, and OnFlyEnd then stops the coin's tweens.
		iTween.ScaleTo(coin, iTween.Hash(
			"scale", targetScale,
			"time", scaleTime,
			"delay", tweenDelay,
			"oncomplete", "OnFlyEnd",
			"oncompletetarget", gameObject,
			"oncompleteparams", coin
		));
	}

	private void OnFlyEnd(GameObject coin)
	{
		GameManager.instance.GainCoins(1, "RewardedVideo");

		iTween.Stop(coin);
		coin.SetActive(false);

		Destroy(coin, 1);
	}
}
