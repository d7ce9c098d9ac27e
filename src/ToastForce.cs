/*
 * When a Toaster-tagged collider enters this trigger, the player bottle's jumps are reset and then
 * it is punched.
 */
using UnityEngine;

public class ToastForce : MonoBehaviour
{
    [SerializeField] private PlayerBottleManager _playerBottle;
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Toaster"))
        {
            // Jumps are reset before Punch runs, in this order.
            _playerBottle.ResetPlayerJumps();
            _playerBottle.Punch();
        }
    }
}
