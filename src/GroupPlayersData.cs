/*
 * Holds one page of players for a scroller group and passes refresh requests for one player type
 * on to any onRefresh subscribers.
 */
using EnhancedUI.EnhancedScroller;
using RemoteConfig;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class GroupPlayersData
{

    public EPlayerGroupType PlayerGroupType;
    public List<PlayerData> BottleDataList { get; set; }
    public Action<EPlayerType> onRefresh;

    public GroupPlayersData()
    {

    }

    public void Refresh(EPlayerType playerType)
    {
        // Without a subscriber the refresh is dropped.
        if (onRefresh != null && onRefresh.GetInvocationList().Length > 0)
        {
            onRefresh(playerType);
        }
    }
}
