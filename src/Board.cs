/*
 * The first time the Player enters this trigger, pushes one block backward and another to the
 * right; the pushed flag blocks repeats until the component is disabled or re-enabled.
 */
using UnityEngine;

public class Board : MonoBehaviour
{
    [SerializeField]
    Rigidbody block1;
    [SerializeField]
    Rigidbody block2;
    bool pushed;
private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag("Player") && !pushed)
        {
            block1.AddForce(Vector3.back * 4, ForceMode.Force);
            block2.AddForce(Vector3.right * 8, ForceMode.Force);
            pushed = true;
        }
    }

    void OnEnable()
    {
        pushed = false;
    }

    void OnDisable()
    {
        pushed = false;
    }
}
