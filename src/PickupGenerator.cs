using UnityEngine;

/// <summary>
/// Places pickups on an env block (EnvBlock.RegisterPickupGenerator takes one); nothing builds it yet.
/// </summary>
public class PickupGenerator : MonoBehaviour
{
}
