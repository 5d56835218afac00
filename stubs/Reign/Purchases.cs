// Stands in for the Reign plug-in's in-app purchases (Reign): every Buy answers unpaid and Restore
// restores nothing, unless a test's own call marks an item paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Reign
{
	public enum InAppPurchaseTypes { Consumable, Permanent }
	public enum InAppPurchaseAPIs { None, MicrosoftStore, BlackBerryWorld, AppleStore, GooglePlay }

	public class InAppPurchaseID
	{
		public string ID;
		public decimal Price;
		public string CurrencySymbol;
		public InAppPurchaseTypes Type;
		public InAppPurchaseID(string id, decimal price, string currencySymbol, InAppPurchaseTypes type)
		{
			ID = id; Price = price; CurrencySymbol = currencySymbol; Type = type;
		}
	}

	public class InAppPurchaseInfo
	{
		public string ID;
	}

	public class InAppPurchaseDesc
	{
		public bool Testing, ClearNativeCache;
		public InAppPurchaseID[] Editor_InAppIDs, WinRT_MicrosoftStore_InAppIDs, WP8_MicrosoftStore_InAppIDs, BB10_BlackBerryWorld_InAppIDs,
			iOS_AppleStore_InAppIDs, Android_GooglePlay_InAppIDs, Android_Amazon_InAppIDs, Android_Samsung_InAppIDs;
		public InAppPurchaseAPIs WinRT_InAppPurchaseAPI, WP8_InAppPurchaseAPI, BB10_InAppPurchaseAPI, iOS_InAppPurchaseAPI, Android_InAppPurchaseAPI;
		public string iOS_AppleStore_SharedSecretKey, Android_GooglePlay_Base64Key, Android_Samsung_ItemGroupID;
	}

	public class InAppPurchaseAPI
	{
		internal InAppPurchaseID[] items = new InAppPurchaseID[0];
		/// <summary>Only a test's own call adds to this.</summary>
		public readonly HashSet<string> testPaid = new HashSet<string>();

		public void Buy(string inAppID, Action<string, string, bool> callback)
		{
			bool paid = testPaid.Contains(inAppID);
			Console.WriteLine("buy " + inAppID + ": " + (paid ? "paid" : "unpaid"));
			if (paid && items.Any(i => i.ID == inAppID && i.Type == InAppPurchaseTypes.Consumable)) testPaid.Remove(inAppID);
			callback(inAppID, paid ? "receipt-" + inAppID : null, paid);
		}

		public void Restore(Action<string, bool> callback)
		{
			foreach (InAppPurchaseID i in items.Where(i => i.Type == InAppPurchaseTypes.Permanent && testPaid.Contains(i.ID)))
				callback(i.ID, true);
		}

		public void GetProductInfo(Action<InAppPurchaseInfo[], bool> callback)
		{
			callback(items.Select(i => new InAppPurchaseInfo { ID = i.ID }).ToArray(), true);
		}

		/// <summary>
		/// The body is empty, so nothing is ever awarded here, unlike Reign, which hands
		/// interrupted store purchases to the callback.
		/// </summary>
		public void AwardInterruptedPurchases(Action<string, bool> callback) { }
	}

	public static class InAppPurchaseManager
	{
		public static InAppPurchaseAPI MainInAppAPI = new InAppPurchaseAPI();
		/// <summary>
		/// Only the editor ID list is read, whatever the platform, and the callback runs before
		/// Init returns. Reign instead picks the running platform's store and ID list.
		/// </summary>
		public static void Init(InAppPurchaseDesc desc, Action<bool> createdCallback)
		{
			MainInAppAPI.items = desc.Editor_InAppIDs ?? new InAppPurchaseID[0];
			createdCallback(true);
		}
	}
}
