/*
 * Starts the assigned gem sparks particle effect whenever PlayDiamonds is called.
 */
using UnityEngine;

public class BtnCurrencyReward : MonoBehaviour
{
    [SerializeField] private ParticleSystem gemsSparks;

    public void PlayDiamonds()
    {
        gemsSparks.Play();
    }
}
