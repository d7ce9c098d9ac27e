/*
 * Shows one scroller cell holding a group of character item views, built as one
 * VitrinePlayerItemView per entry of the group's BottleDataList under either the regular or the
 * premium container. UpdateByData detaches the previous data's refresh callback, picks the
 * container by group type and calls RefreshCellView. RefreshCellView subscribes to the new data's
 * onRefresh and rebuilds every item. Clicks on items are forwarded through onBottleClick, and a
 * refresh signal for one player type redraws only the matching item.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using NSGameData;
using System.Collections.Generic;
using System;

public class GroupPlayersView : EnhancedScrollerCellView
{
    [SerializeField] private Transform bottlesRoot;
    [SerializeField] private Transform bottlesVipRoot;
    [SerializeField] private VitrinePlayerItemView bottleItemViewPrefab;
    [SerializeField] private VitrinePlayerItemView bottleItemViewEmpPrefab;

    public Action<PlayerData> onBottleClick;

    private List<VitrinePlayerItemView> bottleItems = new List<VitrinePlayerItemView>();
    private GroupPlayersData _buyGroupPlayersData;

    public GroupPlayersData BuyGroupPlayersData
    {
        get { return _buyGroupPlayersData; }
    }

    public virtual void UpdateByData(GroupPlayersData data)
    {
        // A recycled cell must stop listening to its old data, or refreshes of that data would
        // redraw this cell's new items.
        if (bottleItems != null && _buyGroupPlayersData != null)
        {
            _buyGroupPlayersData.onRefresh = null;
        }
        
        _buyGroupPlayersData = data;
        
        if (_buyGroupPlayersData.PlayerGroupType == EPlayerGroupType.Premium) 
        {
            bottlesRoot.gameObject.SetActive(false);
            bottlesVipRoot.gameObject.SetActive(true);
        } 
        else 
        {
            bottlesRoot.gameObject.SetActive(true);
            bottlesVipRoot.gameObject.SetActive(false);
        }
        
        RefreshCellView();
    }

    public override void RefreshCellView()
    {
        if (_buyGroupPlayersData == null)
            return;

        _buyGroupPlayersData.onRefresh = OnDataRefreshed;
        
        var root = bottlesRoot;
        
        if (_buyGroupPlayersData.PlayerGroupType == EPlayerGroupType.Premium) 
        {
            root = bottlesVipRoot;
        }
        
        // Each refresh discards all existing items and rebuilds them, so the items match the
        // current list even when its length changed.
        for (var i = 0; i < bottleItems.Count; i++)
        {
            Destroy(bottleItems[i].gameObject);
        }
        
        bottleItems.Clear();

        for (var i = 0; i < _buyGroupPlayersData.BottleDataList.Count; i++)
        {
            var data = _buyGroupPlayersData.BottleDataList[i];

            var itemView = Instantiate(bottleItemViewPrefab, root, false);
            itemView.transform.SetParent(root);
            
            itemView.Init(data);
            
            itemView.onClick = OnPlayerClick;
            
            bottleItems.Add(
                itemView
            );
        }
    }

    private void OnPlayerClick(PlayerData playerData)
    {
        if (onBottleClick != null) onBottleClick(playerData);
    }

    private void OnDataRefreshed(EPlayerType playerType)
    {
        // Find returns the first item with that type, or null when this cell shows none; passing
        // false keeps the existing model and only redraws icons and tint.
        var view = bottleItems.Find(x => x.PlayerData.PlayerType == playerType);

        if (view != null)
        {
            view.UpdateView(false);
        }
    }
}
