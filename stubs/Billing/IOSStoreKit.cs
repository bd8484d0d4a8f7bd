// Stand-in for Stan's Assets iOS Native StoreKit (SA.IOSNative.StoreKit): the result of a restored
// purchase. No store is connected here, so nothing ever makes one. Only the members the game calls.

namespace SA.IOSNative.StoreKit
{
	public class PurchaseResult
	{
		public PurchaseResult(string productIdentifier) { ProductIdentifier = productIdentifier; }
		public string ProductIdentifier { get; private set; }
	}
}
