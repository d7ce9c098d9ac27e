/*
 * Drives the screen layer as a singleton that creates screen prefabs on demand, keeps them in a
 * show stack and reacts to game-state changes and the back key. ShowWindow finds or creates a
 * screen, hides the current top and pushes the new one, so only the top of screenStack is visible;
 * Return and HideWindow pop screens off the stack. Awake subscribes to StateGameManager, and each
 * state change closes windows, shows the main menu, toggles the in-game HUD or schedules the
 * end-of-level screen. The HUD and the transit overlay live under their own roots, and IngameOn
 * and ShowTransit do not push them onto the stack.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UniRx;
using System;
using NSGameData;
using DarkTonic.MasterAudio;

public class UIController : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake. Every static helper goes through it and does nothing while it is
    /// null.
    /// </summary>
    private static UIController instance;

    [SerializeField]
    private GameObject screensRoot;
    [SerializeField]
    private GameObject hudRoot;
    [SerializeField]
    private GameObject waitingRoot;
    [SerializeField]
    private UISettings _uiSettings;
    [SerializeField]
    private GameController gamePlay;
    [SerializeField]
    private StateGameManager _stateGameManager;

    /// <summary>
    /// One cached screen per type, filled by CreateWindow. Screens are reused when shown again and
    /// are not destroyed when hidden.
    /// </summary>
    private Dictionary<EUIType, UIScreen> instantiatedScreens = new Dictionary<EUIType, UIScreen>();
    /// <summary>
    /// Show order, with the last entry as the visible top. ShowWindow does not check whether a
    /// screen is already present before adding it.
    /// </summary>
    private List<UIScreen> screenStack = new List<UIScreen>();

    public static UIController Instance {
        get {
            return instance;
        }
    }

    /// <summary>
    /// Gem cost of a second chance, 150 by default. DelayedReviveOn compares VipGems against it and
    /// UiScreenFail deducts it on continue.
    /// </summary>
    [SerializeField] private int coinsToRevive = 150;

    public int CoinsToRevive {
        get {
            return coinsToRevive;
        }
    }

    public GameController GamePlay
    {
        get { return gamePlay; }
    }

    public UIScreen TopScreen {
        get {
            if (screenStack.Count > 0) {
                return screenStack[screenStack.Count - 1];
            }
            return null;
        }
    }

    public UiScreenIngame Hud {
        get {
            return _hud;
        }
    }

    private UiScreenIngame _hud;
    private UIScreen currentScreen;
    private UIScreen waitingScreen;

    public GameObject ScreensRoot {
        get {
            return screensRoot;
        }
    }

    private void Awake() 
    {
        // Only the first instance registers. These subscriptions are what make OnStateChange run
        // on state transitions.
        if (Instance == null) {
            instance = this;
            _stateGameManager.StateChangeAsObservable().Subscribe(OnStateChange);

            gamePlay.StateChangeAsObservable().Subscribe(OnGamePlayStateChange);
            // Height over width, so a 1080 by 1920 portrait screen gives about 1.78.
            // IsNarrowScreen reads this value.
            currentAspectRatio = (float)Screen.height / Screen.width;
        }
    }

    static public void ShowTransit()
    {
        if (Instance != null) {
            // The overlay is built lazily under waitingRoot from the WaitingScreen prefab entry
            // and then kept, so later calls only turn it on. It is never added to screenStack.
            if (Instance.waitingScreen == null) {
                UIData data = Instance._uiSettings.screensPrefabs.Find(x => x.screenType == EUIType.WaitingScreen);
                if (data != null && data.screenPrefab != null) {
                    UIScreen screen = Instantiate(data.screenPrefab, Instance.waitingRoot.transform, false).GetComponent<UIScreen>();
                    screen.transform.SetParent(Instance.waitingRoot.transform);
                    Instance.waitingScreen = screen;
                }
            }
            
            if (Instance.waitingScreen != null) {
                Instance.waitingScreen.On();
            }
        }
    }

    static public void HideTransit()
    {
        if (Instance != null && Instance.waitingScreen != null) {
            Instance.waitingScreen.Off();
        }
    }

    /// <summary>
    /// Returns the shown screen, or null when there is no controller or no prefab for the type.
    /// </summary>
    static public UIScreen ShowWindow(EUIType screenType) 
    {
        if (Instance != null) {
            UIScreen screen = null;
            if (Instance.instantiatedScreens.ContainsKey(screenType)) {
                screen = Instance.instantiatedScreens[screenType];                
            } else {
                screen = Instance.CreateWindow(screenType);
            }

            if (screen != null) {
                // Hiding the previous top keeps exactly one stacked screen visible. Return relies
                // on this when it turns the screen beneath back on.
                if (Instance.TopScreen != null) {
                    Instance.TopScreen.Off();
                }
            
                Instance.screenStack.Add(screen);
                screen.On();
                return screen;
            }
        }

        return null;
    }

    static public void HideWindow(EUIType screenType)
    {
        if (Instance != null) {
            // Removes the first stacked screen of that type wherever it sits, and does not turn on
            // the screen below it.
            UIScreen screen = Instance.screenStack.Find(x => x.ScreenType == screenType);
            if (screen != null) {
                screen.Off();
                Instance.screenStack.Remove(screen);
            }
        }
    }

    /// <summary>
    /// Pops the top screen and shows the one beneath. For example, the stack MainMenu, Exit becomes
    /// MainMenu, with MainMenu turned on again. Screens call this through UIScreen.Return.
    /// </summary>
    static public void Return() {
        if (Instance != null && Instance.screenStack.Count > 0) {
            if (Instance.TopScreen != null) {
                Instance.TopScreen.Off();
                Instance.screenStack.Remove(Instance.TopScreen);
            }

            // TopScreen is read again after the removal, so here it already names the new top.
            if (Instance.TopScreen != null) {
                Instance.TopScreen.On();
            }
        }
	}

    static public void CloseAllWindows()
    {
        if (Instance != null && Instance.screenStack.Count > 0) {
            if (Instance.TopScreen != null) {
                // Only the top needs Off, because ShowWindow already turned off every screen below
                // it.
                Instance.TopScreen.Off();
            }
            EmptyStack();
        }
    }

    /// <summary>
    /// Clears the stack without hiding anything. The screens stay cached in instantiatedScreens.
    /// </summary>
    static public void EmptyStack()
    {
        if (Instance != null) {           
            Instance.screenStack.Clear();
        }
    }

    /// <summary>
    /// Hides the HUD and the level-done screen at once, with no events and no animation.
    /// </summary>
    void CloseAllNow() {
        if (_hud != null) {
            _hud.OffNow();
        }

        if (instantiatedScreens.ContainsKey(EUIType.LevelDoneScreen)) {
            instantiatedScreens[EUIType.LevelDoneScreen].OffNow();
        }
    }

    public void EndLevelOn()
    {
        // Chooses the end screen from IsWon. Both coroutines wait half a second before showing
        // anything.
        if (gamePlay.IsWon == false) {            
            StartCoroutine(DelayedReviveOn());
        } else {
            StartCoroutine(DelayedLevelDoneOn());
        }
    }

    IEnumerator DelayedReviveOn()
    {
        yield return new WaitForSeconds(0.5f);
        // The second chance is offered only when a revive is allowed and the player can pay. For
        // example, 149 gems against the default 150 goes straight to the fail screen.
        if (_stateGameManager.NeedRevive) {
            if (GameData.Instance.VipGems >= coinsToRevive) {
                ShowWindow(EUIType.SecondChanceScreen);
            } else {
                ShowWindow(EUIType.LevelFailScreen);
            }
        } else {
            ShowWindow(EUIType.LevelFailScreen);
        }
    }

    IEnumerator DelayedLevelDoneOn()
    {
        yield return new WaitForSeconds(0.5f);
        // IsWon is checked again after the delay. The currency reward is added before the done
        // screen appears.
        if (gamePlay.IsWon) {
            GameData.Instance.AddCurrency(StateGameManager.Instance.CurrencyReward);

            ShowWindow(EUIType.LevelDoneScreen);
        } else {
            ShowWindow(EUIType.LevelFailScreen);
        }        
    }

    public void IngameOn()
    {
        // The HUD is created once and reused. It is shown directly and is not pushed onto the
        // stack.
        if (_hud == null) {
            _hud = CreateIngame();
        }

        _hud.On();
    }

    public void IngameOff()
    {
        if (_hud != null) {
            _hud.Off();
        }
    }

    void OnStateChange(StateGameManager.StateChange status)
    {
        // Leaving the old state is handled before entering the new one. Going from GameFinish to
        // MainMenu therefore hides the HUD and clears the stack before the main menu is pushed.
        switch (status.oldState) {
            case StateGameManager.State.MainMenu:
                CloseAllWindows();
                break;
            case StateGameManager.State.GamePlay:
                break;
            case StateGameManager.State.GameFinish:
                IngameOff();
                CloseAllWindows();
                break;
        }

        switch (status.newState) {
            case StateGameManager.State.MainMenu:
                ShowWindow(EUIType.MainMenuScreen);
                break;
            case StateGameManager.State.GameReady:
                break;
            case StateGameManager.State.GamePlay:
                IngameOn();
                break;
            case StateGameManager.State.GameFinish:
                EndLevelOn();
                break;
        }
    }

    void OnGamePlayStateChange(GameController.StateChange newState)
    {
    }

    /// <summary>
    /// Instantiates the prefab for the type under screensRoot and caches it. Returns null when the
    /// type is already cached or has no prefab, so callers check the cache first, as ShowWindow
    /// does.
    /// </summary>
    UIScreen CreateWindow(EUIType screenType)
    {
        if (!instantiatedScreens.ContainsKey(screenType)) {
            UIData data = _uiSettings.screensPrefabs.Find(x => x.screenType == screenType);
            if (data != null && data.screenPrefab != null) {
                GameObject screenObject = Instantiate(data.screenPrefab, screensRoot.transform, false);
                UIScreen screen = screenObject.GetComponent<UIScreen>();
                screen.transform.SetParent(screensRoot.transform);
                instantiatedScreens.Add(screenType, screen);

                return screen;
            }
        }
        return null;
    }

    UiScreenIngame CreateIngame() {
        // Returns null if a HUD already exists or no prefab is set. IngameOn only calls this while
        // _hud is null.
        if (_hud == null && _uiSettings.hudPrefab != null) {
            GameObject hudObject = Instantiate(_uiSettings.hudPrefab, hudRoot.transform, false);
            if (hudObject != null) {
                UiScreenIngame hud = hudObject.GetComponent<UiScreenIngame>();
                hudObject.transform.SetParent(hudRoot.transform);
                _hud = hud;
                return _hud;
            }
        }
        return null;
    }

    /// <summary>
    /// Default value, used until Awake overwrites it with the measured ratio.
    /// </summary>
    private float currentAspectRatio = 1.33f;

    private void Update()
    {
        // On the back key, screens that must not be dismissed ignore it, the main menu opens the
        // exit dialog, and closable dialogs pop through Return. The consent screen only steps from
        // its Select page to its Description page.
        if (Input.GetKeyUp(KeyCode.Escape)) {

            if (TopScreen != null) {
                switch (Instance.TopScreen.ScreenType)
                {
                    case EUIType.LevelDoneScreen:
                    case EUIType.GamePlayHUD:
                    case EUIType.SecondChanceScreen:
                    case EUIType.WaitingScreen:
                        return;
                    case EUIType.MainMenuScreen:
                        UIController.ShowWindow(EUIType.ExitScreen);
                        return;
                    case EUIType.ShopScreen:
                    case EUIType.VipReminderScreen:
                    case EUIType.RateUsScreen:
                    case EUIType.MapScreen:
                    case EUIType.PauseScreen:
                    case EUIType.ExitScreen:
                        UIController.Return();
                        break;
                    case EUIType.GdprScreen:
                        var consentScreen = (UiScreenHello)TopScreen;
                        if (consentScreen.CurrentPage != UiScreenHello.PageType.Select)
                            return;
                        consentScreen.DescriptionCanvOn();
                        break;
                }              
            }
            else if (!UITutorial.Active)
            {
                // With nothing on the stack, for example during play, the back key opens the exit
                // dialog unless the tutorial overlay is showing.
                UIController.ShowWindow(EUIType.ExitScreen);
            }
        }
    }

    void OnApplicationPause(bool pause)
    {
        // On resume, the pause screen is shown only when no screen is stacked and the tutorial is
        // not active.
        if (!pause && Instance.TopScreen == null && !UITutorial.Active) {
            UIController.ShowWindow(EUIType.PauseScreen);
        }
    }

    public bool IsNarrowScreen {
        get { 
            // True when height over width exceeds the preset limit. UiScreenIngame uses this to
            // move the progress bar.
            return currentAspectRatio > GamePresets.SCREEN_ASPECT_RATIO_LIMIT; 
        }
    }         

    public float CurrentAspectRatio {
        get {
            return currentAspectRatio;
        }
    }
}
