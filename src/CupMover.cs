/*
 * On the first Player contact, slides this object along local +X from its starting position until
 * it passes finishpos.x, then puts the Rigidbody to sleep and hands it to physics. The coroutine
 * field is never cleared, so the slide runs only once per component lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CupMover : MonoBehaviour
{
    [SerializeField]
    private Transform cupTransform;

    private Coroutine coroutine;

    Rigidbody rb;

    [SerializeField]
    float speed = 80f;

    [SerializeField]
    Vector3 startPos;
    [SerializeField]
    Vector3 finishpos;

    void Start()
    {
        // Overwrites any serialized cupTransform and startPos with this object's own transform and
        // position.
        cupTransform = gameObject.transform;
        startPos = cupTransform.localPosition;

        rb = gameObject.GetComponent<Rigidbody>();
        rb.isKinematic = true;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && coroutine == null)
        {
            coroutine = StartCoroutine(MoveDown());
        }
    }

    IEnumerator MoveDown()
    {
        cupTransform.localPosition = startPos;
        while (cupTransform.localPosition.x <= finishpos.x)
        {
            cupTransform.localPosition += new Vector3(Time.deltaTime * speed, 0, 0);
            yield return new WaitForEndOfFrame();
        }

        rb.Sleep();
        rb.isKinematic = false;
    }
}
