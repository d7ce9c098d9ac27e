// Stand-in for the HapticFeedback plugin: the phone's vibration motor, which here only logs.
using UnityEngine;

public static class HapticFeedback
{
    public enum HapticForce
    {
        Medium,
        Heavy
    }

    /// <summary>
    /// One tap of the vibration motor; with no device it is logged as "Haptic force".
    /// </summary>
    public static void DoHaptic(HapticForce force)
    {
        Debug.Log("Haptic " + force);
    }
}
