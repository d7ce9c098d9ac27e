using System;
using System.Collections.Generic;
using NSGameData;
using RemoteConfig;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// State of the session: main menu, play and the end of a level. Builds the room of the current
/// level, moves the level on after a win and revives the bottle.
/// </summary>
public class StateGameManager : MonoBehaviour
{
    public enum State
    {
        MainMenu,
        GameReady,
        GamePlay,
        GameFinish
    }

    public class StateChange
    {
        public State oldState;
        public State newState;
    }

    /// <summary>
    /// Gems paid for a won level.
    /// </summary>
    [SerializeField] private int currencyReward = 50;

    /// <summary>
    /// Colour profiles of the rooms, read by RoomColorizer.
    /// </summary>
    public List<RoomColorData> levelColors;

    private readonly Subject<StateChange> stateChanges = new Subject<StateChange>();
    private bool needRevive;

    public static StateGameManager Instance { get; private set; }

    public State CurrentState { get; private set; }

    /// <summary>
    /// Rolled once per loss, so every screen of that loss reads the same answer.
    /// </summary>
    public bool NeedRevive
    {
        get { return needRevive; }
    }

    public int CurrencyReward
    {
        get { return currencyReward; }
    }

    public int SessionsPlayedCount
    {
        get { return GameData.Instance.allTimePlayedSessions; }
        set
        {
            GameData.Instance.allTimePlayedSessions = value;
            GameData.Instance.Save();
        }
    }

    public IObservable<StateChange> StateChangeAsObservable()
    {
        return stateChanges;
    }

    private void Awake()
    {
        Instance = this;
        UiScreenHello.OnConsentDialogShownEvent += OnConsentDialogShown;
    }

    private void OnDestroy()
    {
        UiScreenHello.OnConsentDialogShownEvent -= OnConsentDialogShown;
    }

    private void Start()
    {
        if (!GameData.Instance.GDPRShown)
        {
            WarningHello.Instance.Show();
        }

        StartRoom();
        SetState(State.MainMenu);
    }

    private void OnConsentDialogShown()
    {
        GameData.Instance.GDPRShown = true;
        GameData.Instance.Save();
    }

    public void PlayStart()
    {
        SetState(State.GamePlay);
    }

    /// <summary>
    /// Builds the room of the current level and puts the bottle at its checkpoint.
    /// </summary>
    public void StartRoom()
    {
        BonusLevels.RollDoubleFun();
        LevelsControl.Instance.RefreshAll();
        GameController.Instance.ResetLevel();
        PlayerBottleManager.Instance.RespawnAtPos(LevelsControl.Instance.LastCheckpoint);
    }

    public void IncreaseRoom()
    {
        GameData.Instance.ProgressLvl++;
        GameData.Instance.Save();
    }

    public void DecreaseRoom()
    {
        GameData.Instance.ProgressLvl--;
        GameData.Instance.Save();
    }

    public void NextRoom()
    {
        IncreaseRoom();
        StartRoom();
        SetState(State.MainMenu);
    }

    public void RoomRestart()
    {
        StartRoom();
        SetState(State.MainMenu);
    }

    /// <summary>
    /// Revives: the room is rebuilt in place and the bottle goes back to the checkpoint behind it,
    /// keeping the distance it had travelled.
    /// </summary>
    public void RoomReset()
    {
        BonusLevels.LavaPlaced = false;
        LevelsControl.Instance.ReviveLevel();
        GameController.Instance.ResetLevel();
        PlayerBottleManager.Instance.ResetAtPosition(LevelsControl.Instance.LastCheckpoint);
        SetState(State.GamePlay);
    }

    /// <summary>
    /// Ends the level; a loss rolls whether the revive offer comes.
    /// </summary>
    public void FinishRoom()
    {
        needRevive = !GameController.Instance.IsWon
                     && GameSettings.Instance.ReviveEnabled
                     && Random.value < RemoteConfigUpdater.SECOND_CHANCE_PROBABILITY;
        SetState(State.GameFinish);
    }

    public void PlayDuck()
    {
        SFX.Duck();
    }

    private void SetState(State newState)
    {
        var change = new StateChange { oldState = CurrentState, newState = newState };
        CurrentState = newState;
        stateChanges.OnNext(change);
    }
}
