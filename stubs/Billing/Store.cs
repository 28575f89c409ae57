// Stand-in for the app-store billing plugin: logs each purchase and answers it unpaid unless a test sets paying.
using System;
using UnityEngine;

public static class Store
{
	internal static bool paying;

	public static void Purchase(int product, Action<bool> onPurchased)
	{
		Debug.Log("Purchase " + product + (paying ? ": paid" : ": unpaid"));
		onPurchased(paying);
	}
}
