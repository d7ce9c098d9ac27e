using System.Collections;
using UnityEngine;

/// <summary>
/// The flying gems: shown by On, gone once their flight time is over or on Off.
/// </summary>
public class CurrencyAnimating : MonoBehaviour
{
    [SerializeField] private GameObject gems;
    [SerializeField] private float flightTime = 1f;

    public void On()
    {
        StopAllCoroutines();
        gems.SetActive(true);
        StartCoroutine(Fly());
    }

    public void Off()
    {
        StopAllCoroutines();
        gems.SetActive(false);
    }

    private IEnumerator Fly()
    {
        yield return new WaitForSeconds(flightTime);
        gems.SetActive(false);
    }
}
