/*
 * Any collision plays the emitter and starts a UniRx timer that stops it after timeToTurnOn
 * milliseconds, 5000 by default; the null check covers an emitter destroyed before the timer
 * fires.
 */
using UnityEngine;
using I2.Loc;
using UniRx;
using System;
using DarkTonic.MasterAudio;

public class BoxCandy : MonoBehaviour
{
    [SerializeField]
    ParticleSystem emitter;

    [SerializeField]
    int timeToTurnOn = 5000;

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Candy collider....");
        emitter.Play();

        Observable
            .Timer(TimeSpan.FromMilliseconds(timeToTurnOn))
            .Subscribe(
                _ =>
                {
                    if (null != emitter)
                    {
                        emitter.Stop();
                    }   
                });
    }
}
