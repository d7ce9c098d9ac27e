/*
 * Drives the end-of-level screen. OnUpdateStart reads the win state, fills the header and gem
 * texts, and decides once per level whether a free-gift reward is offered. It then starts a 0.5 s
 * coroutine that reveals the reward buttons and continue label, and clicks are ignored until that
 * coroutine ends. Collecting the reward unlocks a random locked bottle and previews it. The screen
 * click then advances to the next room on a win, or restarts the room on a loss.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using NSGameData;
using RemoteConfig;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UiScreenLevelDone : UIScreen, IPointerClickHandler
{
    public static UiScreenLevelDone Instance { get; private set; }

    [SerializeField] private ParticleSystem bottleParticle;
    [SerializeField] private PlayersSettings _playersSettings;
    private GameObject modelObj;
    /// <summary>
    /// Holds the locked, non-premium bottles that can be given as a free gift; it is rebuilt each
    /// time the screen is shown.
    /// </summary>
    private List<PlayerStateData> playersLocked = new List<PlayerStateData>();
    private EPlayerType newPlayer;

    [SerializeField] private Animator fadeAnimator;
    [SerializeField] private Button btnReward;
    [SerializeField] private Text txtHeader;
    [SerializeField] private Text diamondsValueText;
    [SerializeField] private Text gemsLabel;
    [SerializeField] private CurrencyAnimating flyingGems;
    [SerializeField] private RectTransform flyingGemsTarget;
    [SerializeField] private Text continueLabel;
    [SerializeField] private Text multyKoefButtonText;

    [SerializeField] private Text flyingGemsText;
    [SerializeField] private Button boxRoot;
    [SerializeField] private GameObject bottleRoot;
    private bool winStatus;
    /// <summary>
    /// Non-null while ShowDelayedPopUp runs. OnPointerClick checks it to ignore early clicks.
    /// </summary>
    private Coroutine showDelayedPopUp;
    private bool isRewardActive;
    /// <summary>
    /// The previewed bottle's data. If it is set at click time, that bottle becomes the current
    /// player. It is cleared after every click.
    /// </summary>
    private PlayerData playerData;

    protected override void OnAwake()
    {
        Instance = this;

        btnReward.onClick.AddListener(OnRewardCollect);
        if (boxRoot != null)
        {
            boxRoot.onClick.AddListener(OnRewardCollect);
        }

        // Keeps the gem counter live. OnDestroy unsubscribes so GameData does not hold on to a
        // destroyed screen.
        GameData.Instance.OnChangeGems += OnCurrencyChange;
    }

    private void OnDestroy()
    {
        GameData.Instance.OnChangeGems -= OnCurrencyChange;
    }

    protected override void OnUpdateStart()
    {
        if (bottleRoot != null)
        {
            bottleRoot.SetActive(false);
        }

        // Must run before UpdateDiamondsValueText, which reads playersLocked.Count to decide the
        // offer.
        GetLockedBottles();
        flyingGems.Off();

        winStatus = UIController.Instance.GamePlay.IsWon;

        StateGameManager.Instance.SessionsPlayedCount++;

        gemsLabel.gameObject.SetActive(winStatus);

        Hub.CheckInternet.Fire();

        if (winStatus)
        {
            UpdateDiamondsValueText();

            // Only boxRoot keeps this setting. btnReward is hidden again below and revealed after
            // the delay.
            btnReward.gameObject.SetActive(GameData.Instance.isRewardButtonShown);
            if (boxRoot != null)
            {
                boxRoot.gameObject.SetActive(GameData.Instance.isRewardButtonShown);
            }

            fadeAnimator.SetTrigger("Fade");
            txtHeader.text = LocalizationManager.GetTermTranslation("LEVEL_COMPLETED");
        }
        else
        {
            isRewardActive = GameSettings.Instance.LevelOverRewardEnabled
                          && Random.value < RemoteConfigUpdater.REWARDED_PROBABLILITY;

            if (boxRoot != null)
            {
                boxRoot.gameObject.SetActive(false);
            }

            // On a loss the counter shows the full balance, with no reward subtracted.
            diamondsValueText.text = GameData.Instance.VipGems.ToString();


            multyKoefButtonText.text = "+100";
            gemsLabel.text = "+100";

            if (StateGameManager.Instance.NeedRevive)
            {
                fadeAnimator.SetTrigger("Idle");
            }
            else
            {
                fadeAnimator.SetTrigger("Fade");
            }

            // A value of 0.997 truncates to 99. A full 1.0 gives 100, which is clamped below so a
            // lost level never reads 100%.
            var progress = 
                (int)(GameController.Instance.ProgressChecker.CurrentProgressNormalized * 100);

            if (progress >= 100)
            {
                progress = 99;
            }

            txtHeader.text = progress + "% " + LocalizationManager.GetTermTranslation("COMPLETED");
        }
        
        // Both are hidden here and revealed by ShowDelayedPopUp after 0.5 s.
        btnReward.gameObject.SetActive(false);
        continueLabel.gameObject.SetActive(false);
        showDelayedPopUp = StartCoroutine(ShowDelayedPopUp());
    }

    private void OnCurrencyChange(int gems)
    {
        // Ignores the passed amount and re-reads VipGems, so the text shows the full balance after
        // any change.
        diamondsValueText.text = GameData.Instance.VipGems.ToString();
    }

    /// <summary>
    /// On a win, unlocks and previews a random bottle. In every case the reward buttons end up
    /// hidden.
    /// </summary>
    private void OnRewardCollect()
    {
        if (winStatus)
        {
            RandomBottleFromList();
            PlayerPreviewCreate(newPlayer);
        }
        else
        {
            HideBtnReward();
        }

        HideBtnReward();
    }

    private void ExitToMain()
    {
        Off();
    }

    private void UpdateDiamondsValueText()
    {
        // calculatedOnLevelInt guards the per-level work, so reopening the screen on the same
        // level neither re-rolls the offer nor rewrites these texts.
        if (GameData.Instance.calculatedOnLevelInt != GameData.Instance.ProgressLvl)
        {
            GameData.Instance.calculatedOnLevelInt = GameData.Instance.ProgressLvl;

            gemsLabel.text = "+" + StateGameManager.Instance.CurrencyReward;

            // Shows the balance minus this level's reward: VipGems of 250 with a reward of 50
            // displays 200 beside "+50".
            var gems = GameData.Instance.VipGems - StateGameManager.Instance.CurrencyReward;

            diamondsValueText.text = gems.ToString();
            GameData.Instance.currentLevelReward = StateGameManager.Instance.CurrencyReward;
            multyKoefButtonText.text = "FREE GIFT";
            // The offer needs the feature enabled, a uniform roll in [0,1) below the remote
            // probability, and at least one locked bottle. A probability of 0.3 offers it on about
            // 30% of first shows.
            isRewardActive = GameSettings.Instance.LevelOverRewardEnabled
                          && Random.value < RemoteConfigUpdater.REWARDED_PROBABLILITY
                          && playersLocked.Count > 0;

            // Stored in GameData so later shows for the same level, which skip this block, reuse
            // the decision. OnPointerClick clears it.
            GameData.Instance.isRewardButtonShown = isRewardActive;
        }
    }

    private void GetLockedBottles()
    {
        playersLocked.Clear();
        playersLocked = new List<PlayerStateData>();

        for (var i = 0; i < GameData.Instance.bottlesStates.Count; i++)
        {
            // Keeps locked bottles only. The three BottlePremium types are never given as a free
            // gift.
            if (GameData.Instance.bottlesStates[i].isUnlocked == false && GameData.Instance.bottlesStates[i].PlayerType != EPlayerType.BottlePremium1
                                                                       && GameData.Instance.bottlesStates[i].PlayerType != EPlayerType.BottlePremium2 &&
                                                                       GameData.Instance.bottlesStates[i].PlayerType != EPlayerType.BottlePremium3)
            {
                playersLocked.Add(GameData.Instance.bottlesStates[i]);
            }
        }
    }

    /// <summary>
    /// Unlocks one random candidate and saves. If the list is empty, newPlayer keeps its earlier
    /// value and only the buttons are hidden.
    /// </summary>
    private void RandomBottleFromList()
    {
        if (playersLocked.Count > 0)
        {
            var randomIndex = Random.Range(0, playersLocked.Count);
            GameData.Instance.SetPlayerLockStatus(playersLocked[randomIndex].PlayerType, true);
            newPlayer = playersLocked[randomIndex].PlayerType;
            // Saved immediately, so the unlock is persisted before the continue click.
            GameData.Instance.Save();
            btnReward.gameObject.SetActive(false);
            if (boxRoot != null)
            {
                boxRoot.gameObject.SetActive(false);
            }
        }
        else
        {
            btnReward.gameObject.SetActive(false);
            if (boxRoot != null)
            {
                boxRoot.gameObject.SetActive(false);
            }
        }
    }

    private bool NeedToShowVIP()
    {
        return false;
    }

    private void ShowInterstitial(string _place)
    {
    }

    private IEnumerator ShowDelayedPopUp()
    {
        yield return new WaitForSeconds(0.5f);

        if (winStatus)
        {


            if (GameData.Instance.isRewardButtonShown)
            {
                btnReward.gameObject.SetActive(GameData.Instance.isRewardButtonShown);
                if (boxRoot != null)
                {
                    boxRoot.gameObject.SetActive(GameData.Instance.isRewardButtonShown);
                }

                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            btnReward.gameObject.SetActive(false);
        }

        continueLabel.gameObject.SetActive(true);
        // Clearing the handle lets OnPointerClick act; until now clicks are ignored.
        showDelayedPopUp = null;
        yield return null;
    }

    /// <summary>
    /// Returns true when the level equals RATEUS_FIRSTOCCURRENCE plus a whole multiple of
    /// RATEUS_INTERVAL. A first value of 5 and an interval of 10 give levels 5, 15, 25 and so on.
    /// The loop steps times until the next occurrence passes the current level.
    /// </summary>
    private bool ShowRateUs()
    {
        var times = 1;

        if (GameData.Instance.ProgressLvl < RemoteConfigUpdater.RATEUS_FIRSTOCCURRENCE)
        {
            return false;
        }

        if (GameData.Instance.ProgressLvl == RemoteConfigUpdater.RATEUS_FIRSTOCCURRENCE)
        {
            return true;
        }

        while (RemoteConfigUpdater.RATEUS_FIRSTOCCURRENCE + times * RemoteConfigUpdater.RATEUS_INTERVAL
               <= GameData.Instance.ProgressLvl)
        {
            if (RemoteConfigUpdater.RATEUS_FIRSTOCCURRENCE + times * RemoteConfigUpdater.RATEUS_INTERVAL
                == GameData.Instance.ProgressLvl)
            {
                return true;
            }

            times++;
        }

        return false;
    }

    public void HideBtnReward()
    {
        btnReward.gameObject.SetActive(false);
        if (boxRoot != null)
        {
            boxRoot.gameObject.SetActive(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (showDelayedPopUp != null)
        {
            return;
        }

        // Per-level state is reset before leaving, so the next result screen starts fresh.
        GameData.Instance.coinsOnThisLvl = 0;
        BonusLevels.LavaPlaced = false;

        GameData.Instance.isRewardButtonShown = false;

        if (winStatus)
        {
            ShowInterstitial("interstitial_on_win");
            StateGameManager.Instance.NextRoom();
            // Rate-us shows only for players who have not rated, and only on levels ShowRateUs
            // selects.
            if (!GameData.Instance.Rated && ShowRateUs())
            {
                UIController.ShowWindow(EUIType.RateUsScreen);
            }
            if (playerData != null)
            {
                GameData.Instance.CurrentPlayer = playerData.PlayerType;
                GameData.Instance.Save();
            }
        }
        else
        {
            if (RemoteConfigUpdater.INTERSTITIAL_ON_LOSE)
            {
                ShowInterstitial("interstitial_on_lose");
            }

            StateGameManager.Instance.RoomRestart();
        }

        playerData = null;
    }

    /// <summary>
    /// Replaces any earlier preview model. If PlayersSettings has no data for the type, bottleRoot
    /// stays active but empty.
    /// </summary>
    private void PlayerPreviewCreate(EPlayerType playerType)
    {
        bottleRoot.SetActive(true);

        if (modelObj != null)
        {
            Destroy(modelObj);
            modelObj = null;
        }

        playerData = _playersSettings.GetPlayerData(playerType);

        if (playerData == null)
        {
            return;
        }

        modelObj = Instantiate(playerData.bottlePrefab, bottleRoot.transform, false);
        modelObj.transform.localPosition = Vector3.zero;
        // Puts the model and all its descendants, inactive ones included, on the UI layer.
        // LayerReset also plays bottleParticle.
        LayerReset(modelObj, LayerMask.NameToLayer("UI"));
    }

    private void LayerReset(GameObject go, int layerNumber)
    {
        if (go == null)
        {
            return;
        }

        go.layer = layerNumber;

        foreach (var trans in go.GetComponentsInChildren<Transform>(true))
        {
            trans.gameObject.layer = layerNumber;
        }

        bottleParticle.Play();
    }
}
