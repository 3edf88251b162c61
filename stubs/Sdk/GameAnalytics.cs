// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): logs each call with Debug.Log, sends nothing.
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Only Start and Complete exist here; the real enum also has Undefined and Fail.
    /// </summary>
    public enum GAProgressionStatus { Start, Complete }

    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("GameAnalytics: Initialize");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Debug.Log("GameAnalytics: progression " + progressionStatus + " " + progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            Debug.Log("GameAnalytics: progression " + progressionStatus + " " + progression01 + " score=" + score);
        }
    }
}
