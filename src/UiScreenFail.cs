/*
 * Second-chance screen for a failed level. Each time it is shown, the countdown restarts, the
 * radial image drains and a no-thanks button appears after a delay. When time runs out or the
 * player declines, the fail screen is pushed. Continuing spends the revive cost in gems and resets
 * the room.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using NSGameData;

public class UiScreenFail : UIScreen
{
    [SerializeField] private GameObject noThanksBtn;
    [SerializeField] private Text diamondsValueText;
    [SerializeField] private Text completePercentText;
    [SerializeField] private GameObject secondChanceRoot;
    [SerializeField] private Image secondChanceTimeImage;
    [SerializeField] private float secondChanceTime = 3f;
    [SerializeField] private float showThanksDelay = 1f;

    private float secondChanceCounter;

    private void Update()
    {
        // The countdown only runs while the second-chance panel is active, so it stops once the
        // panel is hidden.
        if (secondChanceRoot.activeInHierarchy)
        {
            secondChanceCounter -= Time.deltaTime;
            secondChanceTimeImage.fillAmount = secondChanceCounter / secondChanceTime;
            // With the defaults of 3 and 1, the counter starts at 3, so the button appears when it
            // reaches 2, one second in.
            if (secondChanceCounter <= secondChanceTime - showThanksDelay)
            {
                noThanksBtn.SetActive(true);
            }

            if (secondChanceCounter <= 0)
            {
                secondChanceRoot.SetActive(false);
                noThanksBtn.SetActive(false);
                UIController.ShowWindow(EUIType.LevelFailScreen);
            }
        }
    }

    public void OnContinueClick()
    {
        GameData.Instance.MinusCurrency(UIController.Instance.CoinsToRevive);
        StateGameManager.Instance.RoomReset();
    }

    public void OnBtnRegretClick()
    {
        Debug.Log("[UiScreenFail::OnBtnRegretClick] No ads");
        secondChanceRoot.SetActive(false);
        noThanksBtn.SetActive(false);
        UIController.ShowWindow(EUIType.LevelFailScreen);
    }

    protected override void OnUpdateStart()
    {
        ContinueBegin();

        // Progress is truncated and capped at 99. For example, 0.996 gives 99, and 1.0, which
        // would give 100, also shows 99.
        int percentAmount = (int)(GameController.Instance.ProgressChecker.CurrentProgressNormalized * 100);
        if (percentAmount >= 100)
        {
            percentAmount = 99;
        }

        completePercentText.text = string.Format("{0}%", percentAmount);
        diamondsValueText.text = GameData.Instance.VipGems.ToString();
    }

    private void ContinueBegin()
    {
        // Restarts the timer from full and hides the button until the delay has passed.
        secondChanceCounter = secondChanceTime;
        secondChanceRoot.SetActive(true);
        noThanksBtn.SetActive(false);
    }
}
