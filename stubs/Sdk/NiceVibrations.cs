// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): no device haptics; calls are logged with Debug.Log.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Failure, MediumImpact }

    public static class MMVibrationManager
    {
        /// <summary>No haptic engine here, so never supported.</summary>
        public static bool HapticsSupported()
        {
            return false;
        }

        public static void Haptic(HapticTypes type)
        {
            Debug.Log("Haptic: " + type);
        }
    }
}
