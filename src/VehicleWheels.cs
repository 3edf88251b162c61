/*
 * Spins this wheel about its local x axis each frame once a game-start event arrives, scaled by
 * the environment's game speed, halted while the tutorial shows, and idled again by
 * ResetToDefaults.
 */
using UnityEngine;
using VELTEREL;

public class VehicleWheels : MonoBehaviour, IResetToDefaults
{

#region Script Variables

    // Public
    public bool canRotate;

    private Rigidbody rb;
    public int dir = 1;
    /// <summary>
    /// Spin multiplier; 0 freezes the wheel without clearing canRotate.
    /// </summary>
    private float eopMult = 1f;
#endregion

#region Built-in Methods
    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        // Paired with removal in OnDisable, so a disabled wheel receives no events.
        GameManager.onGameStart += GameManager_onGameStart;
        UITutorial.onTutorialStatus += UITutorial_onTutorialStatus;
    }

    private void OnDisable()
    {
        GameManager.onGameStart -= GameManager_onGameStart;
        UITutorial.onTutorialStatus -= UITutorial_onTutorialStatus;
    }

    private void UITutorial_onTutorialStatus(bool status)
    {
        if(status)
        {
            eopMult = 0f;
        }
        else
        {
            eopMult = 1f;
        }
    }

    private void GameManager_onGameStart()
    {
        canRotate = true;
    }

    private void Update()
    {
        if(canRotate)
        {
            RotateWheels();
        }
    }
#endregion

#region Custom Methods
    private void RotateWheels()
    {
        // With dir 1, gameSpeed 1 and 60 fps this turns 800/60, about 13.3 degrees per frame.
        transform.Rotate(dir * 800 * Time.deltaTime * VELTEREL_WB_Singleton<EnvironmentGenerator>.Instance.gameSpeed * eopMult, 0, 0);
    }

    public void ResetToDefaults()
    {
        // Spinning resumes only on the next game-start event.
        canRotate = false;
        eopMult  = 1f;
    }
#endregion
}
