// Stand-in for the in-app billing bridge (BillingManager, global namespace, and namespace BillingBridge).
// Billing is a service that is not rebuilt and answers unpaid: a purchase never succeeds, so the success
// callback is not called and nothing is granted. Only a test's own call can change that, by setting
// SucceedNextPurchase, which lets the next single purchase succeed. Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingManager
{
	/// <summary>
	/// Test hook, false unless a test sets it: the next purchase succeeds (its callback runs before the call
	/// returns) and the flag goes back to false.
	/// </summary>
	public static bool SucceedNextPurchase { get; set; }

	/// <summary>The SKUs of every purchase asked for, paid or not, for tests to read.</summary>
	public static readonly List<string> requestedSkus = new List<string>();

	public static void PurchaseItem(int storeItemId, int localPrice, string sku, Action onSuccess)
	{
		Purchase(sku, onSuccess);
	}

	public static void PurchasePackageItem(bool isAllInOnePackage, bool isStarterPackage, int itemId, int localPrice, string sku, Action onSuccess)
	{
		Purchase(sku, onSuccess);
	}

	static void Purchase(string sku, Action onSuccess)
	{
		requestedSkus.Add(sku);
		if (!SucceedNextPurchase)
		{
			Debug.Log("[billing] " + sku + ": not purchased (no billing service)");
			return;
		}
		SucceedNextPurchase = false;
		Debug.Log("[billing] " + sku + ": purchased");
		if (onSuccess != null) onSuccess();
	}
}

namespace BillingBridge
{
	internal static class NamespaceMarker { }
}
