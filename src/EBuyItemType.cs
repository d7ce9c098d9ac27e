/// <summary>
/// Store items listed in IAPSettings.
/// </summary>
public enum EBuyItemType
{
    NoAds,
    VipSubscription
}
