/*
 * Opens two cabinet doors in opposite directions on Player contact, holds them open 1.5 seconds,
 * then swings each back by the reverse angle. Each door runs its own open-then-close coroutine
 * chain, and each chain clears its field only when closing ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarageCabinet : MonoBehaviour
{
    [SerializeField]
    Transform dorLeft;
    [SerializeField]
    Transform dorRight;

    Coroutine coroutineRight;
    Coroutine coroutineLeft;

    void OnCollisionEnter(Collision collision)
    {
        // Only the right door's field gates a new cycle. Both doors use the same 0.8 second swings
        // and 1.5 second hold, so they finish at about the same time, and only the right door
        // plays the sound.
        if (collision.gameObject.CompareTag("Player") && coroutineRight == null)
        {
            coroutineLeft = StartCoroutine(OpenLeftDor(Vector3.up * 90, 0.8f));
            coroutineRight = StartCoroutine(OpenRightDor(Vector3.up * -90, 0.8f));
        }
    }

    IEnumerator OpenRightDor(Vector3 byAngles, float inTime)
    {
        SFX.Shelf_2();

        Quaternion fromAngle = dorRight.rotation;
        // The target is the current Euler angles plus the offset, so each close undoes its open:
        // the right door turns -90 then +90, the left +90 then -90.
        Quaternion toAngle = Quaternion.Euler(dorRight.eulerAngles + byAngles);
        // t grows by Time.deltaTime / inTime each frame, so a swing lasts about inTime seconds;
        // the loop exits before t reaches 1, which is why the rotation is snapped to toAngle
        // afterward.
        for (float t = 0f; t < 1f; t += Time.deltaTime / inTime)
        {
            dorRight.rotation = Quaternion.Slerp(fromAngle, toAngle, t);
            yield return new WaitForEndOfFrame();
        }
        dorRight.rotation = toAngle;

        yield return new WaitForSeconds(1.5f);

        coroutineRight = StartCoroutine(CloseRightDor(Vector3.up * 90, 0.8f));
    }

    IEnumerator CloseRightDor(Vector3 byAngles, float inTime)
    {
        SFX.Shelf_2();

        Quaternion fromAngle = dorRight.rotation;
        Quaternion toAngle = Quaternion.Euler(dorRight.eulerAngles + byAngles);
        for (float t = 0f; t < 1f; t += Time.deltaTime / inTime)
        {
            dorRight.rotation = Quaternion.Slerp(fromAngle, toAngle, t);
            yield return new WaitForEndOfFrame();
        }
        dorRight.rotation = toAngle;

        coroutineRight = null;
    }

    IEnumerator OpenLeftDor(Vector3 byAngles, float inTime)
    {
        Quaternion fromAngle = dorLeft.rotation;
        Quaternion toAngle = Quaternion.Euler(dorLeft.eulerAngles + byAngles);
        for (float t = 0f; t < 1f; t += Time.deltaTime / inTime)
        {
            dorLeft.rotation = Quaternion.Slerp(fromAngle, toAngle, t);
            yield return new WaitForEndOfFrame();
        }
        dorLeft.rotation = toAngle;

        yield return new WaitForSeconds(1.5f);

        coroutineLeft = StartCoroutine(CloseLeftDor(Vector3.up * -90, 0.8f));
    }

    IEnumerator CloseLeftDor(Vector3 byAngles, float inTime)
    {
        Quaternion fromAngle = dorLeft.rotation;
        Quaternion toAngle = Quaternion.Euler(dorLeft.eulerAngles + byAngles);
        for (float t = 0f; t < 1f; t += Time.deltaTime / inTime)
        {
            dorLeft.rotation = Quaternion.Slerp(fromAngle, toAngle, t);
            yield return new WaitForEndOfFrame();
        }
        dorLeft.rotation = toAngle;

        coroutineLeft = null;
    }
}
