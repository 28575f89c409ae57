using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ez;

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

	void OnPurchase ()
	{
		
	}
}
