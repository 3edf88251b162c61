/*
 * An egg platform reacts to hatch-bar events: a start event shakes the egg through the Animator's
 * "Shake" bool, and a cancel event stops the shaking. For a hatch result, a failure from too
 * little force swaps in the cracked mesh. Any other failure crushes the egg into physics pieces. A
 * normal or perfect hatch spawns a pooled animal and blows the hatched shell parts apart, and the
 * two differ only in their particle effect. Init sizes and re-arms the egg. ResetToDefaults
 * returns the animal to the pool and restores all pieces, so a pooled platform can be reused.
 */
using UnityEngine;

public class EggPlatform : MonoBehaviour, IResetToDefaults
{

    public GameObject NormalEgg;
    public GameObject HatchedEgg;
    public GameObject CrackedEgg;
    public GameObject CrushedPieces;
    public ParticleSystem NormalHatchFX;
    public ParticleSystem PerfectHatchFX;
    public ParticleSystem WhooshFX;
    public ParticleSystem NotEnoughFX;
    public Animator anim;
    public GameObject AnimalHolder;
    /// <summary>
    /// eggParts and hatchedPartsMR both come from HatchedEgg's children. ResetMisc indexes them
    /// together, so there must be at least as many renderers as rigidbodies.
    /// </summary>
    Rigidbody[] eggParts;
    MeshRenderer normalMR;
    MeshRenderer crackedMR;
    MeshRenderer[] hatchedPartsMR;
    MeshRenderer[] crushedPiecesMR;
    Rigidbody[] eggPieces;

    GameObject animal;
    float animalScaleMult = 1f;

    void Awake()
    {
        eggParts = HatchedEgg.GetComponentsInChildren<Rigidbody>();
        normalMR = NormalEgg.GetComponent<MeshRenderer>();
        crackedMR = CrackedEgg.GetComponent<MeshRenderer>();
        hatchedPartsMR = HatchedEgg.GetComponentsInChildren<MeshRenderer>();
        crushedPiecesMR = CrushedPieces.GetComponentsInChildren<MeshRenderer>();
        eggPieces = CrushedPieces.GetComponentsInChildren<Rigidbody>();
        // ResetMisc runs here so the shell parts and pieces start hidden and at rest before any
        // Init.
        ResetMisc();
    }

    void OnEnable()
    {
        UIHatchBar.onHatch += UIHatchBar_onHatch;
        UIHatchBar.onHatchStart += UIHatchBar_onHatchStart;
        UIHatchBar.onHatchCancel += UIHatchBar_onHatchCancel;
    }

    void OnDisable()
    {
        UIHatchBar.onHatch -= UIHatchBar_onHatch;
        UIHatchBar.onHatchStart -= UIHatchBar_onHatchStart;
        UIHatchBar.onHatchCancel -= UIHatchBar_onHatchCancel;
    }

    void UIHatchBar_onHatchCancel()
    {
        CancelHatching();
    }

    void UIHatchBar_onHatchStart()
    {
        StartHatching();
    }

    void UIHatchBar_onHatch(HatchStatus status)
    {
        StopHatching(status);
    }

    public void Init(float eggSize)
    {
        // Becomes the final scale of AnimalHolder in HatchAnimal.
        animalScaleMult = VELTEREL_Utilities.GetLinearlyInterpolatedYForX(eggSize, 0.3f, 0.6f, 0.8f, 1f);
        // The same scale is applied to all four egg visuals, so whichever one is shown later
        // matches the others.
        SetScale(eggSize);
        normalMR.enabled = true;
        crackedMR.enabled = false;
        ResetMisc();
    }

    void SetScale(float scale)
    {
        NormalEgg.transform.localScale = Vector3.one * scale;
        HatchedEgg.transform.localScale = Vector3.one * scale;
        CrushedPieces.transform.localScale = Vector3.one * scale;
        CrackedEgg.transform.localScale = Vector3.one * scale;
    }

    void StartHatching()
    {
        anim.SetBool("Shake", true);
    }

    void CancelHatching()
    {
        anim.SetBool("Shake", false);
    }

    void StopHatching(HatchStatus status)
    {
        // The shake always stops before the outcome plays.
        CancelHatching();
        switch (status)
        {
            case HatchStatus.Failed:
                // The failure reason is read from GameManager, not carried by the event.
                HatchFailedReason reason = GameManager.Instance.hatchFailReason;
                if (reason == HatchFailedReason.NotEnoughForce)
                {
                    normalMR.enabled = false;
                    crackedMR.enabled = true;
                    NotEnoughFX.Play();
                }
                else
                {
                    ExplodeIntoPieces();
                    WhooshFX.Play();
                }
                break;
            case HatchStatus.NormalHatch:
                HatchAnimal();
                ExplodeParts ();
                NormalHatchFX.Play();
                break;
            case HatchStatus.PerfectHatch:
                HatchAnimal();
                ExplodeParts ();
                PerfectHatchFX.Play();
                break;
        }
    }

    void HatchAnimal()
    {
        // The animal is parented under the holder with a zeroed local pose. Only the holder is
        // scaled, from 0 up to animalScaleMult.
        animal = GameManager.Instance.GetRandomHatchedAnimal();
        animal.transform.SetParent(AnimalHolder.transform);
        animal.transform.localPosition = Vector3.zero;
        animal.transform.localEulerAngles = Vector3.zero;
        AnimalHolder.transform.localScale = Vector3.zero;
        // A 0.25-second rise of 1 unit, followed by a 0.25-second fall back to 0, spans the same
        // 0.5 seconds as the scale tween.
        LeanTween.moveLocalY(AnimalHolder, 1f, 0.25f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
        {
            LeanTween.moveLocalY(AnimalHolder, 0f, 0.25f).setEase(LeanTweenType.easeInCubic);

        });
        LeanTween.scale(AnimalHolder, Vector3.one * animalScaleMult, 0.5f).setEase(LeanTweenType.easeOutCubic);
    }

    void ExplodeParts()
    {
        normalMR.enabled = false;
        EnableEggParts();
        print("Exploding Parts:" + eggParts.Length);
        for (int i = 0; i < eggParts.Length; i++)
        {
            eggParts[i].isKinematic = false;
            eggParts[i].useGravity = true;
            Vector3 expPos = transform.position;
            expPos.y -= 1f;
            // The blast origin sits 1 unit below the egg, which pushes the parts upward. The
            // integer Random.Range excludes its upper bound, so force is 500–799 and radius is
            // 10–19.
            eggParts[i].AddExplosionForce(Random.Range(500, 800), expPos, Random.Range(10, 20));

            Vector3 torqDirection = Vector3.zero;
            if (i % 2 == 0)
            {
                // Even-indexed parts spin about one axis and odd-indexed parts about a mirrored
                // one. For an egg at the origin, these are (-0.707, 0.707, 0) and (0.707, 0.707,
                // 0).
                torqDirection = (new Vector3(-1f, 1f, 0f) - transform.position).normalized;
            }
            else
            {
                torqDirection = (new Vector3(1f, 1f, 0f) - transform.position).normalized;
            }

            eggParts[i].AddTorque(torqDirection * (Random.Range(1.5f, 3f)), ForceMode.Impulse); 
        }
    }

    void ExplodeIntoPieces()
    {
        normalMR.enabled = false;
        EnableEggPieces();
        print("Exploding into pieces" + eggPieces.Length);
        for (int i = 0; i < eggPieces.Length; i++)
        {
            eggPieces[i].isKinematic = false;
            eggPieces[i].useGravity = true;
            Vector3 expPos = transform.position;
            expPos.y -= 1f;
            // The pieces use a smaller blast radius of 5–9 than the hatched parts, but the same
            // force and torque.
            eggPieces[i].AddExplosionForce(Random.Range(500, 800), expPos, Random.Range(5, 10));
            Vector3 torqDirection = Vector3.zero;
            if (i % 2 == 0)
            {
                torqDirection = (new Vector3(-1f, 1f, 0f) - transform.position).normalized;
            }
            else
            {
                torqDirection = (new Vector3(1f, 1f, 0f) - transform.position).normalized;
            }

            eggPieces[i].AddTorque(torqDirection * (Random.Range(1.5f, 3f)), ForceMode.Impulse); 
        }
    }

    void EnableEggParts()
    {
        for (int i = 0; i < hatchedPartsMR.Length; i++)
        {
            hatchedPartsMR[i].enabled = true;
        }
    }

    void EnableEggPieces()
    {
        for (int i = 0; i < crushedPiecesMR.Length; i++)
        {
            crushedPiecesMR[i].enabled = true;
        }
    }

    void ResetMisc()
    {
        for (int i = 0; i < eggParts.Length; i++)
        {
            // Making the bodies kinematic, zeroing their local pose and clearing their velocities
            // lets a later explosion start from rest at the egg's shape.
            eggParts[i].isKinematic = true;
            eggParts[i].useGravity = false;
            eggParts[i].transform.localPosition = Vector3.zero;
            eggParts[i].transform.localEulerAngles = Vector3.zero;
            eggParts[i].velocity = Vector3.zero;
            eggParts[i].angularVelocity = Vector3.zero;
            hatchedPartsMR[i].enabled = false;
        }

        for (int i = 0; i < crushedPiecesMR.Length; i++)
        {
            crushedPiecesMR[i].enabled = false;
            // eggPieces is indexed by crushedPiecesMR's length, so there must be at least as many
            // piece rigidbodies as piece renderers.
            eggPieces[i].isKinematic = true;
            eggPieces[i].useGravity = false;
            eggPieces[i].transform.localPosition = Vector3.zero;
            eggPieces[i].transform.localEulerAngles = Vector3.zero;
            eggPieces[i].velocity = Vector3.zero;
            eggPieces[i].angularVelocity = Vector3.zero;
        }
    }

    [ContextMenu("Count Pieces")]
    public void TotalPiecesCount()
    {
        Transform[] pieces = CrushedPieces.GetComponentsInChildren<Transform>();
        // The count subtracts 1 because GetComponentsInChildren includes CrushedPieces' own
        // transform.
        print("count: " + (pieces.Length - 1));
    }

    public void ResetToDefaults()
    {
        ResetMisc();
        if (animal != null)
        {
            ObjectPool.Instance.ReturnItemToPool(animal);
            // The reference is cleared so a second reset does not return the same animal to the
            // pool twice.
            animal = null;
        }
        // The visibility of the normal and cracked meshes is restored by Init, not here.
        AnimalHolder.transform.localScale = Vector3.one;
        AnimalHolder.transform.localEulerAngles  = Vector3.zero;
    }
}
