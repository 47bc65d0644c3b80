// Stand-in for Unity IAP receipt validation: reads back the receipts the purchasing stand-in writes.
using System;
using System.Globalization;

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public enum GooglePurchaseState
	{
		Purchased
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; internal set; }
		public DateTime purchaseDate { get; internal set; }
		public string transactionID { get; internal set; }
		public string purchaseToken { get; internal set; }
		public GooglePurchaseState purchaseState { get; internal set; }
	}

	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; internal set; }
		public DateTime purchaseDate { get; internal set; }
		public string transactionID { get; internal set; }
		public string originalTransactionIdentifier { get; internal set; }
		public DateTime cancellationDate { get; internal set; }
		public int quantity { get; internal set; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message)
		{
		}
	}

	// The keys are not used: the stand-in's receipts carry no signature.
	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
		}

		// Reads "<store>|<product id>|<transaction id>|<purchase date, UTC, ISO 8601>".
		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			string[] parts = (unityIAPReceipt ?? string.Empty).Split('|');
			DateTime date;
			if (parts.Length != 4 || parts[1] == string.Empty || parts[2] == string.Empty
				|| !DateTime.TryParse(parts[3], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date)) {
				throw new IAPSecurityException("Malformed receipt");
			}
			if (parts[0] == "GooglePlay") {
				// The purchase token is just the transaction id here, whereas Google Play gives a
				// token of its own, apart from the order id.
				return new IPurchaseReceipt[] { new GooglePlayReceipt { productID = parts[1], transactionID = parts[2], purchaseDate = date, purchaseToken = parts[2], purchaseState = GooglePurchaseState.Purchased } };
			}
			if (parts[0] == "AppleAppStore") {
				// Quantity is always 1, cancellationDate stays at its default, and the original
				// transaction id equals the transaction id.
				return new IPurchaseReceipt[] { new AppleInAppPurchaseReceipt { productID = parts[1], transactionID = parts[2], purchaseDate = date, originalTransactionIdentifier = parts[2], quantity = 1 } };
			}
			throw new IAPSecurityException("Unknown store " + parts[0]);
		}
	}

	// Generated-class stand-ins: they hold no key.
	public class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	public class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}
}
