namespace RalraTo {
	/// <summary>
	/// One item of the store catalogue. Balances live in VirtualStorage, which reports every change
	/// through onItemBalanceUpdated.
	/// </summary>
	public class VirtualItem {
		public enum VirtualItemType {
			Consumable,
			NonConsumable
		}

		/// <summary>
		/// The item, its new balance and the signed amount that changed it.
		/// </summary>
		public static event System.Action<VirtualItem, int, int> onItemBalanceUpdated;

		public string ItemID { get; private set; }
		public string Name { get; private set; }
		public string Description { get; private set; }
		public VirtualItemType ItemType { get; private set; }
		public int Price { get; private set; }
		public string ProductID { get; private set; }

		public VirtualItem (string itemID, string name, string description, VirtualItemType itemType, int price, string productID) {
			ItemID = itemID;
			Name = name;
			Description = description;
			ItemType = itemType;
			Price = price;
			ProductID = productID;
		}

		internal void BalanceUpdated (int balance, int amountAdded) {
			if (onItemBalanceUpdated != null) {
				onItemBalanceUpdated (this, balance, amountAdded);
			}
		}
	}
}
