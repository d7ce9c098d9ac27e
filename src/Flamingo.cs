/*
 * On Player entry, resets the player's jumps, calls Punch, plays a sound and briefly squashes this
 * object in Y with a half-second punch tween.
 */
using DG.Tweening;
using UnityEngine;

public class Flamingo : MonoBehaviour
{
    private Vector3 scaleDown = new Vector3(0, 0.25f, 0);

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            PlayerBottleManager.Instance.ResetPlayerJumps();
            PlayerBottleManager.Instance.Punch();
            SFX.Flamingo();
            transform.DOPunchScale(-scaleDown, 0.5f, 0, 1);
        }
    }
}
