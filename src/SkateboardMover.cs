/*
 * Carries the player on a moving skateboard, shelf or bike once the player enters its trigger. The
 * first entry starts a linear DOTween that moves only the x of thisTransform to the destination's
 * x over duration seconds, keeping y and z. The moving flag stops later entries from starting
 * another tween. Every entry parents the player to the mover and plays the sound for its type, and
 * OnTriggerExit unparents the player. OnDisable kills the tween and clears moving, so a re-enabled
 * mover can start again from wherever it stopped.
 */
using UnityEngine;
using DG.Tweening;
using NSGameData;
using DarkTonic.MasterAudio;

public class SkateboardMover : MonoBehaviour
{
    [SerializeField] Transform thisTransform;
    [SerializeField] Transform destination;
    [SerializeField] float duration;
    [SerializeField] MoverType typeOfObj;


    /// <summary>
    /// Set on the first entry and cleared only in OnDisable, so the ride runs at most once per
    /// enabling.
    /// </summary>
    bool moving;
    float startTime;
    Vector3 startPosition;
    Vector3 currentPosition;
    Tween tweener;

    private void Awake()
    {
        startPosition = thisTransform.position;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!moving)
            {
                startTime = Time.time;
                moving = true;
                currentPosition = thisTransform.position;

                tweener = DOTween
                .To(
                    getter: delegate ()
                    {
                        return thisTransform.position.x;
                    },
                    setter: delegate (float pos)
                    {
                        Vector3 newPos = thisTransform.position;
                        newPos.x = pos;
                        thisTransform.position = newPos;
                    },
                    destination.position.x, duration
                    )
                .SetEase(Ease.Linear)
                .OnComplete(delegate ()
                {
                    // Runs when the tween reaches the destination's x and stops the sound group
                    // for this mover type.
                    if (typeOfObj == MoverType.Skate)
                    {
                        MasterAudio.StopAllOfSound("Skateboard");
                    }
                    else if (typeOfObj == MoverType.Shelf)
                    {
                        MasterAudio.StopAllOfSound("Cupboard");
                    }
                    else
                    {
                        MasterAudio.StopAllOfSound("Bike");
                    }
                });
            }

            // Parenting makes the player move with the mover; OnTriggerExit undoes it.
            PlayerBottleManager.Instance.transform.parent = thisTransform;

            if (typeOfObj == MoverType.Skate)
            {
                SFX.Skate();
            } else if (typeOfObj == MoverType.Shelf)
            {
                SFX.Cupboard();
            } else
            {
                SFX.Bike();
            }

            // On an entry after the ride has ended, the sound started just above is stopped again
            // at once.
            if (thisTransform.position.x == destination.position.x)
            {
                if (typeOfObj == MoverType.Skate)
                {
                    MasterAudio.StopAllOfSound("Skateboard");
                } else if (typeOfObj == MoverType.Shelf)
                {
                    MasterAudio.StopAllOfSound("Cupboard");
                }
                else
                {
                    MasterAudio.StopAllOfSound("Bike");
                }
            }
        }
    }

    void OnDisable()
    {
        tweener.Kill();
        moving = false;
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            PlayerBottleManager.Instance.transform.parent = null;
        }
    }
}
