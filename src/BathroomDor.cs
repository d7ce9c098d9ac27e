/*
 * Swings the door -90 degrees about Y on Player contact, holds it 1.5 seconds, then swings it back
 * +90, toggling the water object at both ends. The coroutine field is set when opening starts,
 * handed to the closing coroutine and cleared only when closing ends, so touches mid-cycle are
 * ignored.
 */
using System.Collections;
using UnityEngine;

public class BathroomDor : MonoBehaviour
{
    [SerializeField]
    Transform dor;
    [SerializeField]
    GameObject water;

    Coroutine coroutine;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && coroutine == null)
        {
            coroutine = StartCoroutine(OpenDor(Vector3.up * -90, 0.8f));
        }
    }

    IEnumerator OpenDor(Vector3 byAngles, float inTime)
    {
        SFX.Shelf_2();

        // Water is toggled here and again after closing, so water that starts hidden shows only
        // while the door is open; the water sound plays only when turning it on.
        if (water.activeSelf)
            water.SetActive(false);
        else
        {
            SFX.Water();
            water.SetActive(true);
        }

        Quaternion fromAngle = dor.rotation;
        Quaternion toAngle = Quaternion.Euler(dor.eulerAngles + byAngles);
        for (float t = 0f; t < 1f; t += Time.deltaTime / inTime)
        {
            dor.rotation = Quaternion.Slerp(fromAngle, toAngle, t);
            yield return new WaitForEndOfFrame();
        }
        dor.rotation = toAngle;

        yield return new WaitForSeconds(1.5f);

        coroutine = StartCoroutine(ClosedDor(Vector3.up * 90, 0.8f));
    }

    IEnumerator ClosedDor(Vector3 byAngles, float inTime)
    {
        SFX.Shelf_2();

        Quaternion fromAngle = dor.rotation;
        Quaternion toAngle = Quaternion.Euler(dor.eulerAngles + byAngles);
        for (float t = 0f; t < 1f; t += Time.deltaTime / inTime)
        {
            dor.rotation = Quaternion.Slerp(fromAngle, toAngle, t);
            yield return new WaitForEndOfFrame();
        }
        dor.rotation = toAngle;

        if (water.activeSelf)
            water.SetActive(false);
        else
            water.SetActive(true);

        coroutine = null;
    }
}
