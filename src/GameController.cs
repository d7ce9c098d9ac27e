using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Plays one level: a touch punches the bottle, its travelled distance feeds the progress, and the
/// level is won when it lands at full progress or lost when it breaks.
/// </summary>
public class GameController : MonoBehaviour
{
    public enum State
    {
        Idle,
        Playing,
        Won,
        Lost
    }

    public class StateChange
    {
        public State oldState;
        public State newState;
    }

    private readonly Subject<StateChange> stateChanges = new Subject<StateChange>();
    private State currentState;

    public static GameController Instance { get; private set; }

    public bool IsWon { get; private set; }

    public ProgressChecker ProgressChecker { get; private set; } = new ProgressChecker();

    public IObservable<StateChange> StateChangeAsObservable()
    {
        return stateChanges;
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        PlayerBottleManager.Instance.PlayerStatusAsObservable().Subscribe(OnBottleStatus).AddTo(this);
        PlayerBottleManager.Instance.OnPlayerDied += OnBottleDied;
        StateGameManager.Instance.StateChangeAsObservable().Subscribe(OnSessionStateChange).AddTo(this);
    }

    /// <summary>
    /// Called once the level's rooms are built: measures the new level and waits for play.
    /// </summary>
    public void ResetLevel()
    {
        IsWon = false;
        ProgressChecker.Init();
        SetState(State.Idle);
    }

    private void Update()
    {
        if (currentState != State.Playing || !Input.GetMouseButtonDown(0) || UIController.Instance.TopScreen != null)
        {
            return;
        }

        if (UITutorial.Active)
        {
            UITutorial.Unfreeze();
        }

        PlayerBottleManager.Instance.Punch();
    }

    private void OnSessionStateChange(StateGameManager.StateChange change)
    {
        if (change.newState == StateGameManager.State.GamePlay)
        {
            SetState(State.Playing);
        }
    }

    private void OnBottleStatus(PlayerBottleManager.BottleStatus status)
    {
        ProgressChecker.UpdateProgress(status.travelledDistance);
        if (currentState == State.Playing && status.isLanded && ProgressChecker.CurrentProgressNormalized >= 1f)
        {
            IsWon = true;
            SetState(State.Won);
            SFX.LevelDone();
            StateGameManager.Instance.FinishRoom();
        }
    }

    private void OnBottleDied()
    {
        if (currentState != State.Playing)
        {
            return;
        }

        IsWon = false;
        SetState(State.Lost);
        SFX.LevelLose();
        StateGameManager.Instance.FinishRoom();
    }

    private void SetState(State newState)
    {
        var change = new StateChange { oldState = currentState, newState = newState };
        currentState = newState;
        stateChanges.OnNext(change);
    }
}
