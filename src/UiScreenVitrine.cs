/*
 * Runs the character showcase screen: it fills a GroupPlayersPanel with purchasable and premium
 * characters, shows the current character's model and sells a random character for gems.
 * OnUpdateStart fills the list, the price label and the unlock button state, and both gem changes
 * and scrolling back to the purchasable group re-evaluate that button. Clicking an item makes an
 * unlocked character current, or for a locked one opens the Instagram link or the VIP reminder.
 * After an Instagram click, the next resume grants every Instagram character in the settings list.
 * Changes go to GameData and are saved at once, then the affected panel cells are redrawn.
 */
using UnityEngine;
using UnityEngine.UI;

using NSGameData;

using DG.Tweening;

using RemoteConfig;



public class UiScreenVitrine: UIScreen
{
    [SerializeField] private RectTransform smallBackTransform;
    [SerializeField] private Transform currentBottleRoot;
    [SerializeField] private Button unlockRandomButton;
    [SerializeField] private GameObject unlockRandomButtonDisable;
    [SerializeField] private DOTweenAnimation unlockRandomButtonTween;
    [SerializeField] private Text diamondsValueText;
    [SerializeField] private GroupPlayersPanel _groupPlayersPanel;
    [SerializeField] private GameObject buyItemPrefab;
    [SerializeField] private PlayersSettings _playersSettings;
    [SerializeField] private CurrencyAnimating flyingGems;
    [SerializeField] private Text unlockText;
    [SerializeField] private Text flying_gems_text;

    private GameObject currentBottleModel;

    /// <summary>
    /// Set when the Instagram link is opened and cleared after the resume check, so each click
    /// triggers one grant.
    /// </summary>
    private bool instagramClicked = false;

    protected override void OnAwake()
    {
        GameData.Instance.OnChangeGems += OnCurrencyChanged;
    
        flying_gems_text.text = "+" + RemoteConfigUpdater.SHOP_COINS_AD_VALUE.ToString();
    }

    private void OnAdGetLoaded()
    {
    }

    protected override void OnStart()
    {
        _groupPlayersPanel.onScrolled = ScrollerScrolledCallback;
    }

    /// <summary>
    /// The gems argument is not used; the label reads VipGems from GameData.
    /// </summary>
    private void OnCurrencyChanged(int gems)
    {
        diamondsValueText.text = GameData.Instance.VipGems.ToString();
        UpdateBtnUnlockStatus();
    }

    private void UpdateBtnUnlockStatus()
    {
        // More than one unlocked bottle selects NEXT_BOTTLE_PRICE, otherwise FIRST_BOTTLE_PRICE:
        // with one unlocked the first price applies, with two the next price.
        var priceValAllBottles = (GameData.Instance.bottlesStates.FindAll(f => f.isUnlocked).Count > 1 ?
                                  RemoteConfigUpdater.NEXT_BOTTLE_PRICE : RemoteConfigUpdater.FIRST_BOTTLE_PRICE);
        
        // The button is disabled when gems fall short of the price or the panel reports no
        // character left to get in its current group; the tween is rewound so it rests at its
        // start pose.
        if (GameData.Instance.VipGems < priceValAllBottles 
            || !_groupPlayersPanel.ArePlayersCurrentGroupAvailable()) 
        {
            unlockRandomButton.interactable = false;
            unlockRandomButtonDisable.SetActive(true);
            unlockRandomButtonTween.DORewind();
            unlockRandomButtonTween.DOPause();
        } 
        else 
        {
            unlockRandomButton.interactable = true;
            unlockRandomButtonDisable.SetActive(false);
            unlockRandomButtonTween.DOPlay();
        }
        
        var priceValBottleFirstUnlocked = (GameData.Instance.bottlesStates.FindAll(f => f.isUnlocked).Count > 1 ?
                                  RemoteConfigUpdater.NEXT_BOTTLE_PRICE : RemoteConfigUpdater.FIRST_BOTTLE_PRICE);
        
        unlockText.text = priceValBottleFirstUnlocked.ToString();
    }

    protected override void OnUpdateStart()
    {
        diamondsValueText.text = GameData.Instance.VipGems.ToString();

        var priceValAllBottles = (GameData.Instance.bottlesStates.FindAll(f => f.isUnlocked).Count > 1 ?
                                  RemoteConfigUpdater.NEXT_BOTTLE_PRICE : RemoteConfigUpdater.FIRST_BOTTLE_PRICE);
        
        unlockText.text = priceValAllBottles.ToString();

        // The list is filled before the button check, which asks the panel about its current
        // group.
        ContentVitrineList();
        UpdateBtnUnlockStatus();
        CurrentPlayerViewUpdate();
    }

#region UI Events

    public void OnBtnGiftClick()
    {
        GameData.Instance.AddCurrency(RemoteConfigUpdater.SHOP_COINS_AD_VALUE);
        flyingGems.On();
    }

    public void OnBtnUnlockClick()
    {
        // Default stands for no character to hand out, and then nothing is charged.
        var randomPlayerType = _groupPlayersPanel.GetRandomPlayerToShow();

        if (randomPlayerType != EPlayerType.Default)
        {
            // The price is read before the character is marked, so the count excludes this
            // purchase: with one unlocked this pays the first price and the next buy pays the next
            // price.
            var priceValAllBottles = (GameData.Instance.bottlesStates.FindAll(f => f.isUnlocked).Count > 1 ?
                                    RemoteConfigUpdater.NEXT_BOTTLE_PRICE : RemoteConfigUpdater.FIRST_BOTTLE_PRICE);

            GameData.Instance.SetPlayerLockStatus(randomPlayerType, true);
            GameData.Instance.MinusCurrency(priceValAllBottles);

            GameData.Instance.Save();
            _groupPlayersPanel.PlayerUpdate(randomPlayerType);
        }
    }

    public void OnBtnExitClick()
    {
        Return();
    }

#endregion

    private void ContentVitrineList()
    {
        // Only ForCurrency entries of bottleList go to the purchasable group; premium characters
        // come from their own list.
        var buyBottleDatas = _playersSettings.bottleList.FindAll(x => x.groupType == EPlayerGroupType.ForCurrency);
        var vipBottleDatas = _playersSettings.premiumBottleList;

        _groupPlayersPanel.GroupUpdate(buyBottleDatas, vipBottleDatas);
        _groupPlayersPanel.onBottleClick = OnPlayerClick;
    }

    private void ScrollerScrolledCallback(EPlayerGroupType playerGroupType)
    {
        // The unlock button is shown only while the purchasable group is on screen.
        unlockRandomButton.gameObject.SetActive(playerGroupType == EPlayerGroupType.ForCurrency);

        if (playerGroupType == EPlayerGroupType.ForCurrency) 
        {
            UpdateBtnUnlockStatus();
        }
    }

    private void OnPlayerClick(PlayerData playerData)
    {
        if (GameData.Instance.IsPlayerUnlocked(playerData.PlayerType)) 
        {
            if (GameData.Instance.CurrentPlayer != playerData.PlayerType) 
            {
                var lastCurrentPlayerType = GameData.Instance.CurrentPlayer;
                GameData.Instance.CurrentPlayer = playerData.PlayerType;

                GameData.Instance.Save();

                // Both the old and the new current cells are redrawn so the selection border
                // moves.
                _groupPlayersPanel.PlayerUpdate(lastCurrentPlayerType);
                _groupPlayersPanel.PlayerUpdate(playerData.PlayerType);

                CurrentPlayerViewUpdate();
            }
        } 
        else 
        {
            if (playerData.isInstagram)
            {
                Debug.Log("Instagram clicked");
                Application.OpenURL(GamePresets.INSTAGRAM_URL);

                instagramClicked = true;
            } 
            else if (playerData.groupType == EPlayerGroupType.Premium)
            {
                UIController.ShowWindow(EUIType.VipReminderScreen);
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        // Unity calls this with false when the app resumes, so the check runs on return from the
        // opened link.
        if (!pause && instagramClicked) 
        {
            Debug.Log("Instagram check");

            _playersSettings.bottleList.ForEach(bottleData => 
            {
                if (bottleData.isInstagram) {
                    GameData.Instance.SetPlayerLockStatus(bottleData.PlayerType, true);
                    GameData.Instance.Save();
                    _groupPlayersPanel.PlayerUpdate(bottleData.PlayerType);
                }
            });

            instagramClicked = false;
        }
    }

    private void CurrentPlayerViewUpdate()
    {
        if (currentBottleModel != null)
        {
            Destroy(currentBottleModel);

            currentBottleModel = null;
        }

        // If the current character has no settings entry, the old model is still removed and the
        // slot stays empty.
        var playerData = _playersSettings.GetPlayerData(GameData.Instance.CurrentPlayer);

        if (playerData != null)
        {
            currentBottleModel = Instantiate(playerData.bottlePrefab, currentBottleRoot, false);
            currentBottleModel.transform.localPosition = Vector3.zero;

            LayerReset(currentBottleModel, LayerMask.NameToLayer("UI"));
        }
    }

    private void LayerReset(GameObject go, int layerNumber)
    {
        if (go == null) return;

        go.layer = layerNumber;

        foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
        {
            trans.gameObject.layer = layerNumber;
        }
    }
}
