/*
 * On the first player contact, lets the table's body fall and swings the leg by 63 degrees about
 * negative z over 0.7 seconds. The coroutine field is never cleared, so this happens only once per
 * instance.
 */
using System.Collections;
using UnityEngine;
using NSGameData;

public class TableFalling : MonoBehaviour
{
    [SerializeField] Transform legTransform;
    Coroutine coroutine;
    Rigidbody rb;

    /// <summary>
    /// The table stays kinematic until the player hits it.
    /// </summary>
    private void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
        rb.isKinematic = true;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && coroutine == null)
        {
            coroutine = StartCoroutine(DropLeg(Vector3.forward * -63.0f, 0.7f));
        }
    }

    IEnumerator DropLeg(Vector3 byAngles, float inTime)
    {
        SFX.Shelf_2();

        Quaternion fromAngle = legTransform.rotation;
        Quaternion toAngle = Quaternion.Euler(legTransform.eulerAngles + byAngles);

        rb.isKinematic = false;

        // t grows by deltaTime/0.7 each frame, about 0.024 at 60 fps, so the swing lasts about 42
        // frames. The loop ends before t reaches 1, so the last rotation can stop just short of
        // the target.
        for (float t = 0f; t < 1f; t += Time.deltaTime / inTime)
        {
            legTransform.rotation = Quaternion.Slerp(fromAngle, toAngle, t);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(1.5f);
    }
}
