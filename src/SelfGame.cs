/*
 * Drives the player bottle without input by calling Punch on a schedule. PunchLoop waits for
 * GameController to exist and subscribes to its state changes, which are only logged. It then
 * replays the delays in lastActionDelay one by one. Once those are used up, it punches whenever
 * the body's speed drops below 1 and appends the time it waited, so the list also records the
 * waits it chose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

public class SelfGame : MonoBehaviour
{
    PlayerBottleManager bottle;
    Rigidbody body;

    public List<float> lastActionDelay = new List<float>(); 
    public int lastActionIndex;
    public float timeout;

    GameController gameController;

    private void Awake()
    {
        bottle = GetComponent<PlayerBottleManager>();
        body = GetComponent<Rigidbody>();
    }

    void OnGamePlayChange(GameController.StateChange state)
    {
        Debug.LogWarning(state.newState);
    }

    void Start()
    {
        StartCoroutine(PunchLoop());
    }

    IEnumerator PunchLoop()
    {
        yield return new WaitUntil(() => GameController.Instance != null);

        gameController = GameController.Instance;
        gameController.StateChangeAsObservable().Subscribe(OnGamePlayChange);

        while (true)
        {
            if (lastActionIndex < lastActionDelay.Count)
            {
                yield return new WaitForSeconds(lastActionDelay[lastActionIndex]);

                lastActionIndex++;
                bottle.Punch();
            } 
            else
            {
                // The loop yields once per frame, so this adds up the real time waited since the
                // last punch.
                timeout += Time.deltaTime;

                // sqrMagnitude below 1 means a speed below 1 unit per second; for example, a speed
                // of 0.9 gives 0.81.
                if (body.velocity.sqrMagnitude < 1)
                {
                    bottle.Punch();

                    lastActionDelay.Add(timeout);
                    timeout = 0;

                    lastActionIndex++;
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }
}
