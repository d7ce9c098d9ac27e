/*
 * Tutorial overlay reached through a static instance. ShowAt places the tint over a world point,
 * resets the player's jumps and freezes time; Unfreeze restores time and hides the tint. Active
 * reports whether the tint is visible.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour
{
    [SerializeField]
    private GameObject tint;

    private static UITutorial _instance;
    public static bool pause;

    private void Awake()
    {
        _instance = this;

        tint.SetActive(false);
    }

    public static bool Active { get { return _instance.tint.activeSelf; } }
    public static void ShowAt(Vector3 worldPos)
    {
        _instance.tint.SetActive(true);
        _instance.tint.transform.position = CamMode.ActiveCamera.WorldToScreenPoint(worldPos);
        PlayerBottleManager.Instance.ResetPlayerJumps();
        Time.timeScale = 0;
    }

    internal static void Unfreeze()
    {
        Time.timeScale = 1;
        _instance.tint.SetActive(false);
    }


    /// <summary>
    /// Hides the tint and sets the flag, but leaves the time scale unchanged.
    /// </summary>
    internal static void Pause()
    {
        pause = true;
        _instance.tint.SetActive(false);
    }
}
