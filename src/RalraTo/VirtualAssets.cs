/*
 * Declares a consumable gem currency and a non-consumable remove-ads product, and exposes both as
 * the game's virtual item list.
 */
namespace RalraTo {
	public class VirtualAssets : IVirtualAssets {
		public const string GEMS_ITEM_ID = "Gems";
		//Non Consumable
		public const string REMOVE_ADS_PRODUCT_ID = "velterel_mp_remove_ads_1";

		public enum VID {
			Gems
		}
		public static VirtualItem GEMS = new VirtualItem (GEMS_ITEM_ID, "Gems", "Gems",  VirtualItem.VirtualItemType.Consumable,0, string.Empty);
		public static VirtualItem REMOVE_ADS = new VirtualItem (REMOVE_ADS_PRODUCT_ID, "Remove Ads", "Remove Ads", VirtualItem.VirtualItemType.NonConsumable, 0 , string.Empty);

		public VirtualItem[] GetVirtualItems () {
			// A new array is built on every call, but it holds the same two static item instances.
			return new VirtualItem[] { GEMS, REMOVE_ADS };
		}

		public static string GetVIDString (VID id) {
			// Every value, including any unnamed value cast to VID, maps to the gems id.
			switch (id) {
				case VID.Gems:
					return GEMS_ITEM_ID;
				default:
					return GEMS_ITEM_ID;
			}
		}
	}
}
