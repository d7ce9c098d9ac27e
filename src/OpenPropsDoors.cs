/*
 * When the player hits the prop, picks one of two shelves at random, slides it out along its local
 * z, holds it open, then slides it back to its start. The coroutine field acts as a lock: it is
 * set when opening starts and cleared only at the end of CloseDoor, so hits are ignored until the
 * whole cycle, including both 1.5 second waits, is over.
 */
using System.Collections;
using UnityEngine;
using NSGameData;

public class OpenPropsDoors : MonoBehaviour
{
    [SerializeField] float posZ = 0.5f;
    [SerializeField] float speed = 0.5f;
    [SerializeField] Transform topShelf;
    [SerializeField] Transform downShelf;
    Coroutine coroutine;
    /// <summary>
    /// Local z of the chosen shelf before it opens; CloseDoor returns the shelf to it.
    /// </summary>
    float startPosZ;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && coroutine == null)
        {
            if (Random.Range(0, 2) == 0)
            {
                startPosZ = topShelf.localPosition.z;
                coroutine = StartCoroutine(OpenDoor(topShelf));
            }
            else
            {
                startPosZ = downShelf.localPosition.z;
                coroutine = StartCoroutine(OpenDoor(downShelf));
            }
            
        }
    }

    IEnumerator OpenDoor(Transform shelf)
    {
        SFX.Shelf_2();

        // posZ is a target z, not an offset. A shelf starting at 0.2 with posZ 0.5 moves about
        // 0.3, while one starting past 0.5 does not move out.
        while (shelf.localPosition.z <= posZ)
        {
            shelf.localPosition += new Vector3(0, 0, Time.deltaTime * speed);

            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1.5f);

        // Closing runs as its own coroutine, so the lock stays held until that coroutine ends.
        StartCoroutine(CloseDoor(shelf));
    }

    IEnumerator CloseDoor(Transform shelf)
    {
        SFX.Shelf_2();

        while (shelf.localPosition.z >= startPosZ)
        {
            shelf.localPosition -= new Vector3(0, 0, Time.deltaTime * speed);

            yield return new WaitForEndOfFrame();
        }
        // The last step passes the start, so the shelf is put back on it.
        shelf.localPosition = new Vector3(shelf.localPosition.x, shelf.localPosition.y, startPosZ);

        yield return new WaitForSeconds(1.5f);

        coroutine = null;
    }
}
