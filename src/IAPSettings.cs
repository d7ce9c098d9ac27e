/*
 * An editor-created asset that lists purchasable items. Lookups search the list by item type, or
 * by an id string that can match either the in-game id or the store id, and return the first match
 * or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "IAPSettings", menuName = "Create IAP settings")]
public class IAPSettings : ScriptableObject
{
    public List<BuyItemData> buyItems;

    public BuyItemData GetBuyItemData(EBuyItemType type)
    {
        return buyItems.Find(x => x.buyItemType == type);
    }

    public BuyItemData GetBuyItemData(String id)
    {
        return buyItems.Find(x => x.ingameID == id || x.CurrentStoreId == id);
    }

    /// <summary>
    /// Returns false both for an unknown id and for a known item that is not a subscription.
    /// </summary>
    public bool IsSubscriptionBuyItem(String id)
    {
        BuyItemData bitem = buyItems.Find(x => x.ingameID == id || x.CurrentStoreId == id);
        return bitem != null && bitem.isSubscription;
    }
}

[System.Serializable]
public class BuyItemData
{
    public EBuyItemType buyItemType;
    public string ingameID;
    public string androidId;
    public string iosId;
    public bool isConsumable;
    public bool isSubscription;
    public string description;

    /// <summary>
    /// Always returns the Android id.
    /// </summary>
    public string CurrentStoreId { get { return androidId; } }
}
