/*
 * On contact with the player, fires the animator's Collide trigger, calls ResetPlayerJumps and
 * then Punch on the bottle manager, and asks the game state manager to play the duck.
 */
using UnityEngine;
using NSGameData;

public class RubberDuck : MonoBehaviour
{
    [SerializeField] Animator thisAnimator;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            thisAnimator.SetTrigger("Collide");
            PlayerBottleManager.Instance.ResetPlayerJumps();
            PlayerBottleManager.Instance.Punch();
            StateGameManager.Instance.PlayDuck();
        }
    }
}
