/*
 * Pools coin icons that burst out, spread by RandomPositionInSector within spawnRadius, and fly to
 * target. FlyCoins creates the coins and shows the inner panel. GetCoin, called by each arriving
 * FlyingCoin, recycles it, raises coinText.targetValue and pulses the text. It hides the panel
 * once the target value matches GameManager.instance.coins.
 */
using System;
using UnityEngine;

public class FlyingCoins : EzPool<FlyingCoin, FlyingCoins>
{
    public Transform target;
	public IntText coinText;
	public bool delayInOrder = false;

	int coins;
    Transform innerPanel;
	bool scaling;

    public float spawnRadius = 100f;
    public float minFlyDelay = 0.2f;
    public float maxFlyDelay = 0.8f;
    public float minFlySpeed = 3f;
    public float maxFlySpeed = 5f;
    public float minCoinScale = 1f;
    public float maxCoinScale = 2f;

    float flyDelay
    {
        get
        {
            return UnityEngine.Random.Range(minFlyDelay, maxFlyDelay);
        }
    }

    float flySpeed
    {
        get
        {
            return UnityEngine.Random.Range(minFlySpeed, maxFlySpeed);
        }
    }

    float coinScale
    {
        get
        {
            return UnityEngine.Random.Range(minCoinScale, maxCoinScale);
        }
    }

    void Awake()
    {
        innerPanel = transform.Find("InnerPanel");
    }

    public void FlyCoins(int flyCoinCount, int coinsPerChild)
    {
        // Every coin carries the same amount, so the total is flyCoinCount × coinsPerChild.
        FlyCoins(flyCoinCount, coinsPerChild, coinsPerChild);
    }

    public void FlyCoins(int flyingCoins, int amountPerCoin, int firstAmoundOfCoin)
    {
        if (innerPanel != null) innerPanel.gameObject.SetActive(true);
        for (var i = 0; i < flyingCoins; i++)
        {
            var node = Create();
            node.GetComponent<RectTransform>().anchoredPosition = Vector2.zero
                .RandomPositionInSector(spawnRadius, 0, 0, 360);
            node.transform.localScale = Vector3.one * coinScale;
            // With delayInOrder, the coins leave 0.2 s apart at the default minFlyDelay. Index 0
            // carries the first amount: for example, 100 coins over 15 icons gives 6 each, and 100
            // − 6 × 14 = 16 on the first.
            node.FlyTo(target, delayInOrder ? minFlyDelay * i : flyDelay, flySpeed, i == 0 ? firstAmoundOfCoin : amountPerCoin);
        }
    }

	public void GetCoin(FlyingCoin coin, int amount)
	{
		Recycle(coin);
		coinText.targetValue += amount;
		// The flag lets only one pulse run at a time; OnScaled clears it when scaling back down.
		if (!scaling)
		{
			scaling = true;
			iTween.ScaleTo(coinText.gameObject, iTween.Hash (
				"scale", Vector3.one * 1.1f, 
				"time", 0.1f, 
				"ease", iTween.EaseType.easeOutSine,
				"oncomplete", "OnScaled", 
				"oncompletetarget", gameObject)
			);
		}
        GameManager.instance.PlaySound("get_coin");
        if (coinText.targetValue == GameManager.instance.coins)
        {
            if (innerPanel != null) innerPanel.gameObject.SetActive(false);
        }
	}

	void OnScaled()
	{
		scaling = false;
		iTween.ScaleTo(coinText.gameObject, iTween.Hash (
			"scale", Vector3.one, 
			"time", 0.1f, 
			"ease", iTween.EaseType.easeInSine)
		);
	}


}
