using UnityEngine;
using Tags;

/// <summary>
/// Shows short pooled notifications; each closes itself (UINotification).
/// </summary>
public class UISystem : VELTEREL_WB_Singleton<UISystem> {

    public enum NotificationLocation {
        Top
    }

    /// <summary>
    /// The UI_Notification prefab sits at the top of the screen, the only location there is.
    /// </summary>
    public void ShowGenericUINotification(string msg, NotificationLocation location)
    {
        GameObject notification = VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(GameTags.UI, "UI_Notification");
        notification.GetComponent<UIInfoNotification>().Initialize(msg);
    }
}
