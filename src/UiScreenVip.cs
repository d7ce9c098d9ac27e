/*
 * Backs the VIP subscription screen's buttons. The exit button and a successful purchase callback
 * both call Return, the two link buttons open URLs from GamePresets, and the start button only
 * logs. Both text fields hold format strings with a {0} price slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiScreenVip : UIScreen
{
    [SerializeField] private Text subscribeBtnSubText;
    [SerializeField] private Text descriptionMainText;
    [SerializeField] private IAPSettings iapSettings;
    /// <summary>
    /// A format string where {0} is the weekly price.
    /// </summary>
    private string subTextStr = "3 DAY FREE TRIAL, THEN {0} PER WEEK";

    private string descriptionMainTextStr =
        "VIP Access offers a weekly subscription for {0} after a 3 day free trial. Upon purchase of this subscription, you will immediately receive: 3 rare bottles, 200% gems earned, exclusive VIP game mode and remove all ads. Any unused portion of a free trial period, if offered, will be forfeited when the user purchases a subscription to that publication, where applicable. This is an auto-renewable subscription. The payment is charged to your Google Play account after purchase confirmation. Your subscription is renewed unless you turn it off at least 24 hours before the period ends. Your account will be charged for renewal as well.\n\nThe prices are set for United States customers.Pricing in other countries may vary and actual charges may be converted to your local currency.\n\nSee below links for more information.";

    public void OnBtnStartClick()
    {
        Debug.Log("[UiScreenVip::OnBtnStartClick]");
    }

    public void OnBtnExitClick()
    {
        Return();
    }

    public void OnPolicyUrlClick()
    {
        Application.OpenURL(GamePresets.PRIVACY_POLICY_URL);
    }

    public void OnTermsUrlClick()
    {
        Application.OpenURL(GamePresets.SUBSCRIPTION_TERMS_URL);
    }

    private void OnBuyVIPCallback(bool isSuccess)
    {
        // The transit overlay is hidden on both outcomes, but only success leaves the screen.
        UIController.HideTransit();

        if (isSuccess)
        {
            Return();
        }
    }

    /// <summary>
    /// An empty override, so nothing is refreshed when the screen is shown.
    /// </summary>
    protected override void OnUpdateStart()
    {
    }
}
