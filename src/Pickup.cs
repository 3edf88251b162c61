using UnityEngine;

/// <summary>
/// Collectable that the local player takes by touching it; it then goes back to the pool.
/// </summary>
public class Pickup : MonoBehaviour
{
    public PickupType pickupType;
    public int amount = 1;

    public static event System.Action<PickupType, int, GameObject> onPickup;

    void OnTriggerEnter(Collider col)
    {
        if (col.attachedRigidbody != null && col.attachedRigidbody.gameObject == GameManager.Instance.LocalPlayer)
        {
            if (onPickup != null)
                onPickup(pickupType, amount, gameObject);
            ObjectPool.Instance.ReturnItemToPool(gameObject);
        }
    }
}
