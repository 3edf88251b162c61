using RalraTo;

namespace VELTEREL.IAP {
    /// <summary>
    /// Store front: hands the catalogue to VirtualStorage at start-up and names its products. No
    /// purchase is made anywhere, so onSuccessfulIAPPurchase is only listened to.
    /// </summary>
    public class UnityIAPManager : VELTEREL_WB_Singleton<UnityIAPManager>, IInitCallBack {

        public static event System.Action onSuccessfulIAPPurchase;

        IVirtualAssets assets = new VirtualAssets();

        public void Init(System.Action callBack)
        {
            VirtualStorage.Initialize(assets);
            callBack();
            UISplashScreen.UnRegisterSingleton(gameObject);
        }

        /// <summary>
        /// The id of that entry of the catalogue.
        /// </summary>
        public string GetProductIDForIndex(int index)
        {
            return assets.GetVirtualItems()[index].ItemID;
        }
    }
}
