/*
 * A coloured hop block: when the player lands on it, it awards a point if its colour matches the
 * generator's current block colour. Otherwise it flags an invalid hop and asks GameManager to
 * decide whether play ends. Each frame it eases its scale toward a target set in Init from the
 * generator's multiplier. A perfect-score event briefly enlarges it within a fixed cap. At game
 * end, blocks that are neither primary nor carrying a ColorChanger fade to grey. Init must follow
 * Awake, because it reads defScale and the cached material.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ColorBlock : MonoBehaviour, IResetToDefaults, IPlatformComponent
{
    public ColorChanger ColChanger;
    private BlockColor activeColor;
    private Material mat;

    private GameObject _platform;

    private Vector3 defScale;
    private float scaleMult;
    private Vector3 targetScale;
    private bool canScale;
    private bool isPrimaryBlock;
    private const float maxScaleDelat = 0.25f;
    private const float _startScale = 1.6f;
    public bool canChangeScale = true;
    private float scaleLerpFactor = 0.5f;

    private float perfectScaleIncreaseFactor = 1.35f;

    private Color32 grayCol = new Color32(120, 120, 120, 255);

    public bool IsPrimaryBlock{get{return isPrimaryBlock; }set{isPrimaryBlock = value; } }
    public GameObject Platform{get{return _platform;}set{_platform = value;}}
    public GameObject GetPlatform(){return Platform;}

    #region Unity Methods
    void Awake()
    {
        // The x and z scale are forced to 1.6 before defScale is recorded, so every size cap below
        // is measured from 1.6.
        transform.localScale = new Vector3(_startScale, transform.localScale.y, _startScale);
        defScale = transform.localScale;
        mat = GetComponent<MeshRenderer>().material;
    }

    void OnEnable()
    {
        // Every enabled block receives every collision event, which is why the handler compares
        // the object against itself.
        PlayerController.onCollideWith += PlayerController_onCollideWith;
        ScoringSystem.onPerfectScore += ScoringSystem_onPerfectScore;
        GameManager.onGameEnd += GameManager_onGameEnd;
    }

    void OnDisable()
    {
        PlayerController.onCollideWith -= PlayerController_onCollideWith;
        ScoringSystem.onPerfectScore -= ScoringSystem_onPerfectScore;
        GameManager.onGameEnd -= GameManager_onGameEnd;
    }
    #endregion


    void GameManager_onGameEnd()
    {
        if (!isPrimaryBlock && ColChanger == null)
        {
            GreyOut();
        }
    }

    void ScoringSystem_onPerfectScore(int obj)
    {
        if (!canChangeScale)
        {
            return;
        }

        // Update's lerp is paused so it does not fight the scale tween. The completion callback
        // restores it.
        canScale = false;
        // Example: a target x of 1.28 (multiplier 0.8) grows to 1.728, under the 1.85 cap. A
        // target x of 1.6 would grow to 2.16 and be clamped to 1.85.
        Vector3 scaleIncreaseUptoVal = targetScale * perfectScaleIncreaseFactor;
        scaleIncreaseUptoVal.y = defScale.y;
        if (scaleIncreaseUptoVal.x > defScale.x + maxScaleDelat)
        {
            scaleIncreaseUptoVal.x = defScale.x + maxScaleDelat;
        }
        if (scaleIncreaseUptoVal.z > defScale.z + maxScaleDelat)
        {
            scaleIncreaseUptoVal.z = defScale.z + maxScaleDelat;
        }
        // Any running tween on this object is cancelled first, so repeated perfect scores do not
        // stack overlapping scale tweens.
        LeanTween.cancel(gameObject);
        LeanTween.scale(gameObject, scaleIncreaseUptoVal, 0.3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(()=> 
            { 
                canScale = canChangeScale; 
            });
    }

    void PlayerController_onCollideWith(GameObject obj)
    {
        if (obj == gameObject)
        {
            if (isValidHop())
            {
                ScoringSystem.Instance.IncreaseScore(1);

            }
            else
            {
                GameManager.Instance.invalidHop = true;
                GameManager.Instance.CheckForEndOrContinue();
            }
        }
    }
	
    public void Init (BlockColor bcol, bool isprimary = false, bool isColChanger = false)
    {
        isPrimaryBlock = isprimary;
        // Big-jump blocks are always treated as primary, which exempts them from the game-end
        // grey-out.
        if (EnvironmentGenerator.Instance.isBigJumpBlock())
        {
            IsPrimaryBlock = true;
        }
        canScale = canChangeScale;
        scaleMult = EnvironmentGenerator.Instance.blkScaleMult;
        targetScale = new Vector3(defScale.x * scaleMult, defScale.y, defScale.z * scaleMult);

        activeColor = bcol;
        mat.color = EnvironmentGenerator.Instance.GetColorForBlockColor(bcol);

        if (ColChanger != null)
        {
            ColChanger.AssignCol (bcol);
        }
    }

    void Update()
    {
        if (canScale)
        {
            // The lerp factor is frame-rate based. At 60 fps each frame closes about 0.8% of the
            // remaining gap, so the scale approaches the target gradually without reaching it
            // exactly.
            transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.deltaTime * scaleLerpFactor);
        }
    }

    public bool isValidHop()
    {
        // The generator's current colour changes over a run, so the same block can be valid on one
        // hop and invalid on a later one.
        if (EnvironmentGenerator.Instance.CurrentBlockColor == activeColor)
        {
            return true;
        }

        return false;
    }

    public void GreyOut()
    {
        LeanTween.value(gameObject, mat.color, Color.grey, 0.5f)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate((Color val)=>
            {
                mat.color = val;
            });
    }

    /// <summary>
    /// Only the primary flag is cleared here. Colour, scale target and scaling state are set again
    /// by Init.
    /// </summary>
    public void ResetToDefaults()
    {
        isPrimaryBlock = false;
    }
}
