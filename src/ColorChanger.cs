/*
 * Attached to a block, this pickup switches the colour the player must match. AssignCol tints the
 * burst particles, and the optional ambient particles, with the generator's colour for the given
 * BlockColor. When the local player's collider enters the trigger, it plays the burst and raises
 * onChangeColor with ChangetoCol. It also vibrates if GameManager allows it and plays a sound.
 */
using System;
using UnityEngine;

public class ColorChanger : MonoBehaviour
{
    public BlockColor ChangetoCol;
    public ParticleSystem BurstFX;
    public ParticleSystem FX;
    MeshRenderer mr;

    public static event Action<BlockColor> onChangeColor;

    void Awake()
    {
        mr = GetComponent<MeshRenderer>();

        if (FX != null)
        {
            // The ambient effect is configured in code: 2-second lifetime, start speed 0.8–1.2,
            // gravity 0.22, a 0.4-radius cone at 50 degrees, and 12 particles per second.
            ParticleSystem.MainModule mainModule = FX.main;
            mainModule.startLifetime = 2f;
            ParticleSystem.MinMaxCurve mmc = mainModule.startSpeed;
            mmc.constantMin = 0.8f;
            mmc.constantMax = 1.2f;
            // MinMaxCurve is a struct, so the edited copy must be assigned back for the speeds to
            // take effect.
            mainModule.startSpeed = mmc;
            mainModule.gravityModifier = 0.22f;
            ParticleSystem.ShapeModule shapeModule = FX.shape;
            shapeModule.radius = 0.4f;
            shapeModule.angle = 50f;
            ParticleSystem.EmissionModule emissionModule = FX.emission;
            emissionModule.rateOverTime = 12f;
        }
    }

    void OnEnable()
    {
    }

    public void AssignCol(BlockColor bcol)
    {
        ChangetoCol = bcol;
        // BurstFX must be assigned, while FX is optional and null-checked.
        ParticleSystem.MainModule mainModule = BurstFX.main;
        mainModule.startColor = EnvironmentGenerator.Instance.GetColorForBlockColor(bcol);
        if (FX != null)
        {
            ParticleSystem.MainModule mainModule1 = FX.main;
            mainModule1.startColor = EnvironmentGenerator.Instance.GetColorForBlockColor(bcol);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // The collider's own GameObject must be the player. Nothing happens, not even the burst,
        // when no listener is subscribed to onChangeColor.
        if (col.gameObject == GameManager.Instance.LocalPlayer && onChangeColor != null)
        {
            BurstFX.Play(true);
            onChangeColor(ChangetoCol);
            if(GameManager.Instance.canVibrate)
            {
                MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.MediumImpact);
            }
            AudioManager.Instance.PlayAudioClip ("ColorChange");
        }
    }
}
