using UnityEngine;

/// <summary>
/// The hopping player: reports every object it collides with.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static event System.Action<GameObject> onCollideWith;

    /// <summary>
    /// Called once the player stands on its block: it starts upright and at rest.
    /// </summary>
    public void Initialize()
    {
        transform.localEulerAngles = Vector3.zero;
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (onCollideWith != null)
            onCollideWith(col.gameObject);
    }
}
