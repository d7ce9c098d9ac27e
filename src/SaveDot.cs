/*
 * Plays its animator's "Use" trigger when a collider tagged Player enters it.
 */
using UnityEngine;

public class SaveDot : MonoBehaviour
{
    [SerializeField]
    private Animator thisAnimator;
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
            thisAnimator.SetTrigger("Use");
    }
}
