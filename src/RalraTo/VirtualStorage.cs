using System.Collections.Generic;
using UnityEngine;

namespace RalraTo {
	/// <summary>
	/// Balances of the catalogue's items, saved in PlayerPrefs under "VS_" + item id. Give and Take
	/// need the catalogue (Initialize); balances can be read at any time.
	/// </summary>
	public static class VirtualStorage {
		const string KeyPrefix = "VS_";

		static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem> ();

		public static void Initialize (IVirtualAssets assets) {
			items.Clear ();
			foreach (VirtualItem item in assets.GetVirtualItems ()) {
				items[item.ItemID] = item;
			}
		}

		public static int GetItemBalance (string id) {
			return PlayerPrefs.GetInt (KeyPrefix + id, 0);
		}

		public static void GiveItem (string id, int amount) {
			ChangeBalance (id, amount);
		}

		/// <summary>
		/// Refused (balance unchanged) when the balance is below the amount.
		/// </summary>
		public static void TakeItem (string id, int amount) {
			if (GetItemBalance (id) < amount) {
				Debug.LogError ("VirtualStorage: not enough " + id + " to take " + amount);
				return;
			}
			ChangeBalance (id, -amount);
		}

		static void ChangeBalance (string id, int amount) {
			VirtualItem item;
			if (!items.TryGetValue (id, out item)) {
				Debug.LogError ("VirtualStorage: unknown item " + id);
				return;
			}

			int balance = GetItemBalance (id) + amount;
			PlayerPrefs.SetInt (KeyPrefix + id, balance);
			PlayerPrefs.Save ();
			item.BalanceUpdated (balance, amount);
		}
	}
}
