/*
 * In-game HUD showing the gem count and level progress. The gem label updates whenever the saved
 * data reports gems added or deducted.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiScreenIngame : UIScreen {

    [SerializeField]
    private UIFill levelProgress;
    [SerializeField]
    private Text gemsLabel;

    protected override void OnAwake()
    {
        // Subscribed here and removed in OnDestroy, so the shared data object keeps no handler
        // pointing at a destroyed HUD.
        NSGameData.GameData.Instance.OnAddGems += OnCurrencyAdd;
        NSGameData.GameData.Instance.OnDeductGems += OnCurrencyDeduct;

        UpdateCurrency();

        // On narrow screens, the progress bar is moved to y = -130 in its anchored space.
        if (UIController.Instance.IsNarrowScreen) {
            var levelProgressRt = this.levelProgress.GetComponent<RectTransform>();
            var lpPos = levelProgressRt.anchoredPosition;
            lpPos.y = -130;
            levelProgressRt.anchoredPosition = lpPos;
        }
    }

    private void OnDestroy()
    {
        NSGameData.GameData.Instance.OnAddGems -= OnCurrencyAdd;
        NSGameData.GameData.Instance.OnDeductGems -= OnCurrencyDeduct;
    }

    void OnCurrencyAdd(int amountToAdd)
    {
        UpdateCurrency();
    }

    void OnCurrencyDeduct(int amountToDeduct)
    {
        UpdateCurrency();
    }

    void UpdateCurrency()
    {
        gemsLabel.text = NSGameData.GameData.Instance.VipGems.ToString();
    }

    protected override void OnUpdateStart()
    {
        base.OnUpdateStart();

        // Refreshes the level labels each time the HUD is shown.
        levelProgress.NewRoom();
    }
}
