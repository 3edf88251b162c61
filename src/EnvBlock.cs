/*
 * A pooled environment segment measures its size from a bounds mesh when it wakes. After
 * Initialize, it tracks its z offset from the local player each frame and returns itself to the
 * pool once it falls far enough behind. Its reset notifies envBlockReturned listeners, then hands
 * the object back to EnvironmentGenerator. Initialize also sets the height of the bounds object
 * according to the selected platform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnvBlock : MonoBehaviour, IEnvBlock, IResetToDefaults
{
    public GameObject BoundsGO;
    public Vector3 _size;


    Vector3 _sizeLocal;
    public Vector3 SizeLocal
    {
        get
        {
            return _sizeLocal;
        }
    }
    float _zOffsetFromPlayer;
    MeshFilter mf;
    bool isInit;
    Vector3 defBoundsPos;
    public static event Action<GameObject> envBlockReturned;
    List<MeshRenderer> meshRends = new List<MeshRenderer>();

    public static Dictionary<string, float> EnvBlocksZSizes  = new Dictionary<string, float>();
    const int baseFXCount = 6;
    const int increaseFXCount = 3;

    void Awake()
    {
        if(BoundsGO != null)
        {
           defBoundsPos = BoundsGO.transform.localPosition;
        }
        LoadSizeAndScale();
    }

    public void LoadSizeAndScale()
    {
        // Renderers are appended to meshRends on every call.
        MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < mrs.Length; i++)
        {
            meshRends.Add(mrs[i]);
        }

        Vector3 scale = Vector3.one;
        if (BoundsGO != null)
        {
            mf = BoundsGO.GetComponent<MeshFilter>();
            scale = BoundsGO.transform.localScale;
        }
        else
        {
            mf = GetComponent<MeshFilter>();
            scale = transform.localScale;
        }

        // The size is the mesh's bounds multiplied by the local scale of whichever object holds
        // the MeshFilter. For example, bounds of 2×1×10 at scale 1×1×3 give _size 2×1×30, while
        // _sizeLocal keeps 2×1×10. A MeshFilter with a mesh must exist on BoundsGO, or on this
        // object when BoundsGO is null.
        _size = mf.sharedMesh.bounds.size;
        _sizeLocal = new Vector3(_size.x, _size.y, _size.z);
        _size = new Vector3(_size.x * scale.x, _size.y * scale.y, _size.z * scale.z);
    }

    public float GetZOffset()
    {
        return _zOffsetFromPlayer;
    }

    public Vector3 GetSize()
    {
        return _size;
    }

    void Update()
    {
        if (isInit)
        {
            if (GameManager.Instance.LocalPlayer == null)
            {
                return;
            }

            _zOffsetFromPlayer = transform.position.z - GameManager.Instance.LocalPlayer.transform.position.z;
            // With _size.z of 30, the block is returned once the player is more than 20 units past
            // its centre.
            if (_zOffsetFromPlayer < 0 && Mathf.Abs(_zOffsetFromPlayer) > _size.z/2 + 5)
            {
                // isInit is cleared before returning, so a later frame cannot return the block a
                // second time.
                isInit = false;
                ObjectPool.Instance.ReturnItemToPool(gameObject);
            }
        }
    }

    public void Initialize()
    {
        isInit = true;
        if (BoundsGO != null)
        {
            string platform = GameDataManager.Instance.GetCurrentSelectedPlatform();
            // On these two platforms the bounds object sits 0.25 lower. Otherwise the default is
            // restored, which matters because a pooled block may have been lowered on an earlier
            // use.
            if (platform == "Platform_3" || platform == "Platform_6")
            {
                Vector3 offsetPos = defBoundsPos;
                offsetPos.y -= 0.25f;
                BoundsGO.transform.localPosition = offsetPos;
            }
            else
            {
                BoundsGO.transform.localPosition = defBoundsPos;
            }
        }
    }

    /// <summary>
    /// Both arguments are ignored, and this overload behaves like Initialize().
    /// </summary>
    public void Initialize(bool isalphabetblock, bool isJumpBlock)
    {
        Initialize();
    }

    public void ResetToDefaults()
    {
        isInit = false;
        // Listeners are notified before the block is handed back to the generator.
        if (envBlockReturned != null)
        {
            envBlockReturned(gameObject);
        }
        _zOffsetFromPlayer = 0f;
        EnvironmentGenerator.Instance.ReturnEnvBlock(gameObject);
    }

    public GameObject GetGameObject()
    {
        return null;
    }

    public void RegisterPickupGenerator(PickupGenerator pickupGenScript)
    {
        
    }
}
