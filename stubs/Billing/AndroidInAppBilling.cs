// Stand-in for Stan's Assets Android Native in-app billing (AndroidInAppPurchaseManager, GoogleProductTemplate,
// BillingResult, global namespace). No store is connected: the inventory is never loaded and has no products,
// so the game shows its own fallback prices. Only the members the game calls.
using System.Collections.Generic;

public class GoogleProductTemplate
{
	public string SKU = "";
	public string LocalizedPrice = "";
}

public class AndroidInventory
{
	readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	public List<GoogleProductTemplate> Products { get { return products; } }
}

public class BillingResult
{
}

public class AndroidInAppPurchaseManager
{
	static readonly AndroidInAppPurchaseManager client = new AndroidInAppPurchaseManager();
	readonly AndroidInventory inventory = new AndroidInventory();

	public static AndroidInAppPurchaseManager Client { get { return client; } }

	public bool IsInventoryLoaded { get { return false; } }
	public AndroidInventory Inventory { get { return inventory; } }
}
