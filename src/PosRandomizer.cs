/*
 * Once, on Awake, shifts the object by a random offset on each axis, picked between offsetFrom and
 * offsetTo.
 */
using UnityEngine;

public class PosRandomizer : MonoBehaviour
{
    [SerializeField]
    private Vector3 offsetFrom;
    
    [SerializeField]
    private Vector3 offsetTo;

    private void Awake()
    {
        var x = Random.Range(offsetFrom.x, offsetTo.x);
        var y = Random.Range(offsetFrom.y, offsetTo.y);
        var z = Random.Range(offsetFrom.z, offsetTo.z);
        transform.position += new Vector3(x, y, z);
    }
}
