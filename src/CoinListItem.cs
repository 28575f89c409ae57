using UnityEngine;
using UnityEngine.UI;

public class CoinListItem : ScrollListItem
{
	/// <summary>
	/// The number of flying coins for each purchase tier.
	/// </summary>
	static readonly int[] flyCoinCounts = new int[] { 10, 15, 30, 50, 70 };

	RectTransform purchaseButton;

	protected override void OnInit ()
	{
		purchaseButton = transform.Find ("Bg/Fg/Purchase").GetComponent<RectTransform> ();
	}

	void Update ()
	{
		// Checks the hit against the purchase button's rectangle by hand on a mouse press, rather
		// than using a Button component.
		if (Input.GetMouseButtonDown (0) && purchaseButton.HitTest (Input.mousePosition)) {
			OnPurchase ();
		}
	}

	/// <summary>
	/// Asks the store for this item's coin pack; only a paid purchase credits the coins, which fly
	/// in as flyCoinCounts[index] coins, the first carrying the remainder.
	/// </summary>
	void OnPurchase ()
	{
		Store.Purchase (index, paid => {
			if (paid) {
				var coins = GameManager.instance.coinPacks [index];
				var perCoin = coins / flyCoinCounts [index];
				GameManager.instance.GainCoins (coins, "Purchase");
				FlyingCoins.GetInstance ().FlyCoins (flyCoinCounts [index], perCoin, coins - perCoin * (flyCoinCounts [index] - 1));
			}
		});
	}
}
