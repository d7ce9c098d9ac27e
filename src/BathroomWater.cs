/*
 * On Player contact, plays a water sound, shows two sprites and raises a water object in local Y
 * from startPos to finishpos, then chains into WaterOff, which hides the sprites, lowers the
 * object back and hides it. The coroutine field stays set through both phases until WaterOff
 * clears it, so only one cycle runs at a time.
 */
using System.Collections;
using UnityEngine;

public class BathroomWater : MonoBehaviour
{
    [SerializeField]
    float speed = 10f;

    [SerializeField]
    GameObject WaterObject;
    [SerializeField]
    GameObject WaterSprite_1;
    [SerializeField]
    GameObject WaterSprite_2;

    Coroutine coroutine;

    [SerializeField]
    Vector3 startPos;
    [SerializeField]
    Vector3 finishpos;

    void OnEnable()
    {
        // A disable ended the running cycle, so a new one may start.
        coroutine = null;
        WaterObject.SetActive(false);
        WaterSprite_1.SetActive(false);
        WaterSprite_2.SetActive(false);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && coroutine == null)
        {
            coroutine = StartCoroutine(WaterOn());
            SFX.Water();
        }
    }

    void OnCollisionExit(Collision collision)
    {

    }

    IEnumerator WaterOff()
    {
        SFX.Valve();
        WaterSprite_1.SetActive(false);
        WaterSprite_2.SetActive(false);

        WaterObject.transform.localPosition = finishpos;
        while (WaterObject.transform.localPosition.y >= startPos.y)
        {
            WaterObject.transform.localPosition -= new Vector3(0, Time.deltaTime * speed, 0);
            yield return new WaitForEndOfFrame();
        }

        WaterObject.SetActive(false);
        coroutine = null;
    }

    IEnumerator WaterOn()
    {
        WaterSprite_1.SetActive(true);
        WaterSprite_2.SetActive(true);

        WaterObject.transform.localPosition = startPos;
        WaterObject.SetActive(true);
        // Rises by speed units per second; with speed 10 a gap of 1 unit takes about 0.1 seconds,
        // and the loop ends once y passes finishpos.y, which can overshoot by one frame's step.
        while (WaterObject.transform.localPosition.y <= finishpos.y)
        {
            WaterObject.transform.localPosition += new Vector3(0, Time.deltaTime * speed, 0);
            yield return new WaitForEndOfFrame();
        }
        StartCoroutine(WaterOff());
    }
}
