/*
 * Main menu screen. Its button handlers open other windows through UIController, toggle and save
 * the sound, vibration and VIP flags in GameData, and redraw the matching icons. Gem-change, ads
 * and VIP events from GameData keep the gem counter and notification icon current. The gem handler
 * is added in OnAwake and the other two in OnStart, and OnDestroy removes all three. OnUpdateStart
 * collapses the settings panel and redraws counters and icons from GameData.
 */
using NSGameData;
using RemoteConfig;
using UnityEngine;
using UnityEngine.UI;

public class UiScreenMain : UIScreen
{
    [SerializeField] private RectTransform topPanelRectTr;
    [SerializeField] private Text diamondsValueText;

    [SerializeField] private SettingsBack _settingsBack;
    [SerializeField] private PlayersSettings _playersSettings;
    [SerializeField] private GameObject enoughMoneyIconRoot;

    [SerializeField] private Image soundIcon;
    [SerializeField] private Sprite soundOnSprite;
    [SerializeField] private Sprite soundOffSprite;
    [SerializeField] private Image vibroIcon;
    [SerializeField] private Sprite vibroOnSprite;
    [SerializeField] private Sprite vibroOffSprite;

    protected override void OnAwake()
    {
        GameData.Instance.OnChangeGems += OnChangeCurrency;

        // On narrow screens the top panel moves to anchored y -160; other screens keep the prefab
        // position.
        if (UIController.Instance.IsNarrowScreen)
        {
            Vector3 newTopPanelRectTrPos = topPanelRectTr.anchoredPosition;
            newTopPanelRectTrPos.y = -160f;
            topPanelRectTr.anchoredPosition = newTopPanelRectTrPos;
        }
    }

    protected override void OnStart()
    {
        // Ads and VIP callbacks are subscribed in OnStart; OnDestroy removes them with the gem one.
        GameData.Instance.OnDisableAds += OnAdsDisable;
        GameData.Instance.OnChangeVip += OnVipUpdate;
    }

    private void OnDestroy()
    {
        // Removes all three handlers so that GameData.Instance stops invoking them on a destroyed
        // screen.
        GameData.Instance.OnChangeGems -= OnChangeCurrency;
        GameData.Instance.OnDisableAds -= OnAdsDisable;
        GameData.Instance.OnChangeVip -= OnVipUpdate;
    }

    public void OnStartClick()
    {
        StateGameManager.Instance.PlayStart();
    }

    public void OnBtnPlayersShopClick()
    {
        Debug.Log("[MainMenuUI::OnShopBtnClick]");
        UIController.ShowWindow(EUIType.ShopScreen);

        // Marks the shop as seen, so CheckCurrencyAccessibleIcon no longer forces the notification
        // icon on for that reason.
        GameData.Instance.ShopVisited = true;
        GameData.Instance.Save();
    }

    public void OnBtnMapClick()
    {
        Debug.Log("[MainMenuUI::OnBtnMapClick]");
        UIController.ShowWindow(EUIType.MapScreen);

        GameData.Instance.MapNotification = false;
    }

    public void OnBtnNoAdsClick()
    {
        Debug.Log("[MainMenuUI::OnBtnNoAdsClick]");
    }

    public void OnBtnVipClick()
    {
        Debug.Log("[MainMenuUI::OnBtnVipClick]");
        UIController.ShowWindow(EUIType.VipReminderScreen);
    }

    public void OnBtnSettingsClick()
    {
        Debug.Log("[MainMenuUI::OnBtnSettingsClick]");
        // Toggles the settings dropdown; SettingsBack ignores calls made while its animation runs.
        _settingsBack.StateChange();
    }

    public void OnBtnSoundClick()
    {
        Debug.Log("[MainMenuUI::OnBtnSoundClick]");
        // Flips and saves the flag, then redraws the icon from the new value.
        GameData.Instance.SoundEnabled = !GameData.Instance.SoundEnabled;
        GameData.Instance.Save();
        UpdateSoundIcon();
    }

    public void OnBtnVibroClick()
    {
        Debug.Log("[MainMenuUI::OnBtnVibroClick]");
        GameData.Instance.VibroEnabled = !GameData.Instance.VibroEnabled;
        GameData.Instance.Save();
        UpdateVibroIcon();
    }

    public void OnBtnExitClick()
    {
        Debug.Log("[MainMenuUI::OnBtnExitClick]");
        UIController.ShowWindow(EUIType.ExitScreen);
    }

    public void OnBtnRateClick()
    {
        Debug.Log("[MainMenuUI::OnBtnRateClick]");
        UIController.ShowWindow(EUIType.RateUsScreen);
    }

    public void OnBtnPolicyClick()
    {
        Debug.Log("[MainMenuUI::OnVibroBtnClick]");
        Application.OpenURL(GamePresets.PRIVACY_POLICY_URL);
    }

    public void OnBtnRestorePutchaseClick()
    {
        Debug.Log("[MainMenuUI::OnBtnRestorePutchaseClick]");
    }

    public void OnBtnVipModeClick()
    {
        GameData.Instance.VipEnabled = !GameData.Instance.VipEnabled;
        GameData.Instance.Save();
        ResetBtnVipMode();
    }

    private void OnBuyNoAdsCallback(bool isSuccess)
    {
        UIController.HideTransit();
    }

    private void OnChangeCurrency(int gems)
    {

        // The counter text is read from GameData's VipGems after each gem change event.
        diamondsValueText.text = GameData.Instance.VipGems.ToString();

        CheckCurrencyAccessibleIcon();
    }

    private void CheckCurrencyAccessibleIcon()
    {
        // The price to compare depends on unlocked bottles: more than one unlocked means
        // NEXT_BOTTLE_PRICE, otherwise FIRST_BOTTLE_PRICE.
        int playersBought = GameData.Instance.bottlesStates.FindAll(f => f.isUnlocked).Count;
        bool isCurrencyEnough = GameData.Instance.VipGems >= 
            (playersBought > 1 ? RemoteConfigUpdater.NEXT_BOTTLE_PRICE 
            : RemoteConfigUpdater.FIRST_BOTTLE_PRICE);

        bool areAllPaidPlayersUnlocked = _playersSettings.IsAllPaidPlayerUnlocked();
        // && binds tighter than ||. The icon qualifies when gems cover the price and some paid
        // player is still locked, or whenever ShowVip is set. For example, enough gems, all paid
        // players unlocked and ShowVip false give false.
        bool isIconUnlocked = isCurrencyEnough && !areAllPaidPlayersUnlocked || GameData.Instance.ShowVip;
        // A shop that has never been visited keeps the icon on no matter what the check above
        // gives.
        enoughMoneyIconRoot.SetActive(isIconUnlocked || !GameData.Instance.ShopVisited);
    }

    private void UpdateSoundIcon()
    {
        if (GameData.Instance.SoundEnabled)
        {
            soundIcon.sprite = soundOnSprite;
        }
        else
        {
            soundIcon.sprite = soundOffSprite;
        }
    }

    private void UpdateVibroIcon()
    {
        if (GameData.Instance.VibroEnabled)
        {
            vibroIcon.sprite = vibroOnSprite;
        }
        else
        {
            vibroIcon.sprite = vibroOffSprite;
        }
    }

    private void OnAdsDisable()
    {
        UpdateBtnNoAds();
    }

    private void OnVipUpdate(bool isVip)
    {
        CheckBtnVipState();
        ResetBtnVipMode();
        UpdateBtnNoAds();
    }

    private void CheckBtnVipState()
    {
    }

    protected override void OnUpdateStart()
    {
        // Collapses settings instantly, so each update pass starts with the panel closed and no
        // leftover tweens.
        _settingsBack.ToLeftFast();
        UpdateBtnNoAds();
        UpdateSoundIcon();
        UpdateVibroIcon();
        ResetBtnVipMode();
        diamondsValueText.text = GameData.Instance.VipGems.ToString();
        // Runs after the gem text is set, so the icon check matches the counter shown.
        CheckCurrencyAccessibleIcon();
        CheckBtnVipState();
    }

    public override void On()
    {
        base.On();
    }

    private void ResetBtnVipMode()
    {
    }

    private void UpdateBtnNoAds()
    {
    }
}
