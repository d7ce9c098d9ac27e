/*
 * Starts a treadmill's belt animation and its looping-free "Treadmill" sound the first time a
 * Player-tagged collider enters its trigger. A flag blocks repeats until the object becomes
 * invisible or is destroyed.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class Treadmill : MonoBehaviour
{
    [SerializeField]
    private TreadmillMoving tm;
    /// <summary>
    /// True once the sound was started, so further Player entries are ignored until it is reset.
    /// </summary>
    private bool alreadyPlaying;

    void Start()
    {
        if (tm == null)
        {
            tm = GetComponent<TreadmillMoving>();
        }

        if (tm != null)
        {
            // The belt starts still and only runs after the player arrives.
            tm.moving = false;
        }

        alreadyPlaying = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag("Player"))
        {
            return;
        }

        if (alreadyPlaying == true) return;
        const string name = "Treadmill";
        MasterAudio.PlaySound3DAtTransformAndForget(name, transform);
        alreadyPlaying = true;
        if (tm != null)
        {
            tm.moving = true;
        }
    }

    void OnDestroy()
    {
        const string name = "Treadmill";
        // Stops every playing instance of the Treadmill group, not only the one started by this
        // object.
        MasterAudio.StopAllOfSound(name);
        alreadyPlaying = false;
    }

    void OnBecameInvisible()
    {
        // Stops only sounds tied to this transform and re-arms the trigger. The belt flag is left
        // as it is.
        MasterAudio.StopAllSoundsOfTransform(this.transform);
        alreadyPlaying = false;
    }

    /// <summary>
    /// Fills the reference in the editor whenever inspector values change, so a TreadmillMoving on
    /// the same object is picked up automatically.
    /// </summary>
    void OnValidate()
    {
        if (tm == null)
        {
            tm = GetComponent<TreadmillMoving>();
        }
    }
}
