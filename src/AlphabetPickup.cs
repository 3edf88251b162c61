/*
 * A floating letter pickup bobs in place until the local player's rigidbody enters its trigger
 * while a game is in progress. On collection it raises onAlphabetPickup with the first character
 * of the GameObject's name and plays a sound. It then stops its particles and tweens the
 * material's _Alpha from 0 to 1 while lifting the letter, and finally returns itself to the object
 * pool. Initialize records the resting height and re-arms collection. ResetToDefaults cancels the
 * tween and zeroes _Alpha.
 */
using System;
using UnityEngine;

public class AlphabetPickup : MonoBehaviour, IResetToDefaults
{
    Material mat;
    bool _isCollected;
    public static event Action<char> onAlphabetPickup;
    ParticleSystem fx;

    float defY;
    const float maxAngleRotate = 30f;

    void Awake()
    {
        mat =  GetComponent<MeshRenderer>().material;
        fx = GetComponentInChildren<ParticleSystem>();
    }

    public void Initialize()
    {
        defY = transform.localPosition.y;
        _isCollected = false; 
    }

    void Update()
    {
        if (!_isCollected)
        {
            // The letter bobs about defY with amplitude 0.016 and angular speed 3 rad/s, so one
            // cycle takes about 2.1 seconds.
            transform.localPosition = new Vector3(transform.localPosition.x, defY + Mathf.Sin(Time.time * 3f) * 0.016f, transform.localPosition.z);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.attachedRigidbody != null && col.attachedRigidbody.gameObject == GameManager.Instance.LocalPlayer)
        {
            if (!_isCollected && GameManager.Instance.isGameInProgress)
            {
                // The flag is set first, so a second trigger during the exit tween is ignored
                // until Initialize clears it.
                _isCollected = true;
                if (onAlphabetPickup != null)
                {
                    // An object named "B_Letter" would report 'B'. The name must not be empty.
                    onAlphabetPickup(gameObject.name[0]);
                }
                AudioManager.Instance.PlayAudioClip ("LetterPickup", 0.25f);
                LeanTween.value(gameObject, 0f, 1f, 1.5f)
                    .setOnUpdate((float val) =>
                    {
                        if (mat != null)
                        {
                            mat.SetFloat("_Alpha", val);
                        }
                        // This sets an absolute local y of val * 1.5, not an offset from defY, so
                        // the letter ends at 1.5 when the tween completes.
                        transform.localPosition = new Vector3(transform.localPosition.x, val * 1.5f, transform.localPosition.z);
                    })
                    .setOnComplete(()=> { ObjectPool.Instance.ReturnItemToPool(gameObject); }).setEase(LeanTweenType.easeOutCubic);
                fx.Stop();
            }
        }
    }

    public void ResetToDefaults()
    {
        LeanTween.cancel(gameObject);
        if (mat != null)
        {
            mat.SetFloat("_Alpha", 0f);
        }
    }
}
