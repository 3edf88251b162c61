using UnityEngine;

/// <summary>
/// Sizes eggs by their hatch speed: speeds run 1.7 (easy) to 0.8 (hard), and a harder egg is a
/// bigger egg.
/// </summary>
public class GameDifficultyManager : VELTEREL_WB_Singleton<GameDifficultyManager> {

    const float EasiestSpeed = 1.7f;
    const float HardestSpeed = 0.8f;
    const float SmallestEgg = 0.3f;
    const float BiggestEgg = 0.6f;

    /// <summary>
    /// On the line from (1.7, 0.3) to (0.8, 0.6), clamped to 0.3..0.6.
    /// </summary>
    public float GetEggScaleBasedOnSpeed(float speed)
    {
        float scale = VELTEREL_Utilities.GetLinearlyInterpolatedYForX(speed, EasiestSpeed, HardestSpeed, SmallestEgg, BiggestEgg);
        return Mathf.Clamp(scale, SmallestEgg, BiggestEgg);
    }
}
