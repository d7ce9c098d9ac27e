/*
 * Shows the tutorial at the player's position when the player enters this trigger, and again while
 * the player stays if the tutorial was paused. Debug mode shows it every frame at the trigger.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public bool debug = false;

    void Update()
    {
        if (debug)
        {
            UITutorial.ShowAt(transform.position);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            UITutorial.ShowAt(other.transform.position);
        }
    }

    void OnTriggerStay(Collider other)
    {
        // The pause flag is cleared right after showing, so a paused tutorial is re-shown once
        // rather than every frame.
        if (other.CompareTag("Player") && UITutorial.pause == true)
        {
            UITutorial.ShowAt(other.transform.position);
            UITutorial.pause = false;
        }
    }
}
