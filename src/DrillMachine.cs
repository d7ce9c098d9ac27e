/*
 * On Player contact, lowers this object in local Y at 15 units per second until it passes
 * finishpos.y, then raises it back above its starting height, playing a sound at each start. The
 * coroutine field stays set until MoveUp finishes, so touches during a cycle are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrillMachine : MonoBehaviour
{
    private Transform drillHead;

    private Coroutine coroutine;

    [SerializeField]
    Vector3 startPos;
    [SerializeField]
    Vector3 finishpos;

    void Start()
    {
        drillHead = gameObject.transform;
        startPos = drillHead.localPosition;
        // The bottom stop keeps its serialized X and Y but takes the starting Z, so the snap to
        // finishpos in MoveUp does not shift the drill in depth.
        finishpos.z = startPos.z;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && coroutine == null)
        {
            coroutine = StartCoroutine(MoveDown());
        }
    }

    IEnumerator MoveUp()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("deflate");

        drillHead.localPosition = finishpos;
        while (drillHead.localPosition.y <= startPos.y)
        {
            transform.localPosition += new Vector3(0, Time.deltaTime * 15f, 0);
            yield return new WaitForEndOfFrame();
        }

        coroutine = null;
    }

    IEnumerator MoveDown()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("deflate");

        drillHead.localPosition = startPos;
        while (transform.localPosition.y >= finishpos.y)
        {
            transform.localPosition -= new Vector3(0, Time.deltaTime * 15f, 0);
            yield return new WaitForEndOfFrame();
        }

        StartCoroutine(MoveUp());
    }
}
