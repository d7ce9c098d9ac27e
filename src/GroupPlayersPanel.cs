using EnhancedUI.EnhancedScroller;
using RemoteConfig;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GroupPlayersPanel : MonoBehaviour, IEnhancedScrollerDelegate
{
    [SerializeField] private Image bgBlurImage;
    [SerializeField] private Image listTitleImage;
    [SerializeField] private Text listTitleText;

    [SerializeField] protected EnhancedScroller scroller;
    [SerializeField] protected GroupPlayersView itemPrefab;

    [SerializeField] private List<Image> scrollPageDots;
    [SerializeField] private List<ScrollTitleData> titlesData;

    public EPlayerGroupType CurrentPlayerGroupType = EPlayerGroupType.ForCurrency;

    protected List<GroupPlayersData> curItemsData = new List<GroupPlayersData>();

    [Serializable] private class ScrollTitleData
    {
        public EPlayerGroupType PlayerGroupType;
        public Color color;
        public Color textColor;
        public string titleStr;
    }

    public Action<PlayerData> onBottleClick;
    public Action<EPlayerGroupType> onScrolled;

    private float cellSize = 500;
    private int currentCellIndex;

    private void Awake()
    {
        // Each page is as wide as the prefab, so a snap lands on exactly one group.
        cellSize = itemPrefab.GetComponent<RectTransform>().rect.width;
    }

    void Start()
    {
        scroller.Delegate = this;
        // Page dots, title and current index follow the snapped cell.
        scroller.scrollerSnapped += ScrollerSnappedDelegate;
        PageDotsUpdate();
    }

    void Update()
    {

    }

    public EPlayerType GetRandomPlayerToShow()
    {
        // Relies on currentCellIndex being a valid index into curItemsData, which GroupUpdate
        // fills.
        var group = curItemsData[currentCellIndex];
        List<PlayerData> freePlayers = new List<PlayerData>();

        foreach (var bottleData in group.BottleDataList)
        {
            // Counts players that are still locked and not flagged isInstagram.
            if (!NSGameData.GameData.Instance.IsPlayerUnlocked(bottleData.PlayerType) && !bottleData.isInstagram)
            {
                freePlayers.Add(bottleData);
            }
        }

        if (freePlayers.Count == 0)
        {
            // If the group has no such player, Default is returned: no candidate.
            return EPlayerType.Default;
        }

        int index = UnityEngine.Random.Range(0, freePlayers.Count);
        return freePlayers[index].PlayerType;
    }

    public bool ArePlayersCurrentGroupAvailable()
    {
        var group = curItemsData[currentCellIndex];
        // Only ForCurrency groups can report available players.
        if (group.PlayerGroupType != EPlayerGroupType.ForCurrency)
        {
            return false;
        }

        int freePlayers = 0;
        foreach (var bottleData in group.BottleDataList)
        {
            if (!NSGameData.GameData.Instance.IsPlayerUnlocked(bottleData.PlayerType) && !bottleData.isInstagram)
            {
                freePlayers++;
            }
        }

        return freePlayers > 0;
    }

    public void PlayerUpdate(EPlayerType playerType)
    {
        foreach (var group in curItemsData)
        {
            group.Refresh(playerType);
        }
    }

    public void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex, EnhancedScrollerCellView cellView)
    {
        var view = (cellView as GroupPlayersView);

        CurrentPlayerGroupType = view.BuyGroupPlayersData.PlayerGroupType;
        // The index comes from cellView.cellIndex, not from the dataIndex parameter.
        currentCellIndex = cellView.cellIndex;
        PageDotsUpdate();
        MenuNameUpdate(view.BuyGroupPlayersData.PlayerGroupType);

        if (onScrolled != null)
        {
            onScrolled(view.BuyGroupPlayersData.PlayerGroupType);
        }
    }

    public void GroupUpdate(List<PlayerData> forCurrencyBottleDataList,
        List<PlayerData> premiumBottleDataList
        )
    {
        curItemsData.Clear();

        GroupPlayersData groupPlayersData = new GroupPlayersData();
        groupPlayersData.PlayerGroupType = EPlayerGroupType.ForCurrency;
        // The currency list must hold at least 27 entries; GetRange throws otherwise. It is split
        // into three pages of 9: 0-8, 9-17, 18-26.
        groupPlayersData.BottleDataList = forCurrencyBottleDataList.GetRange(0, 9);
        curItemsData.Add(groupPlayersData);

        groupPlayersData = new GroupPlayersData();
        groupPlayersData.PlayerGroupType = EPlayerGroupType.ForCurrency;
        groupPlayersData.BottleDataList = forCurrencyBottleDataList.GetRange(9, 9);
        curItemsData.Add(groupPlayersData);

        groupPlayersData = new GroupPlayersData();
        groupPlayersData.PlayerGroupType = EPlayerGroupType.ForCurrency;
        groupPlayersData.BottleDataList = forCurrencyBottleDataList.GetRange(18, 9);
        curItemsData.Add(groupPlayersData);

        groupPlayersData = new GroupPlayersData();
        groupPlayersData.PlayerGroupType = EPlayerGroupType.Premium;
        groupPlayersData.BottleDataList = premiumBottleDataList;
        curItemsData.Add(groupPlayersData);

        // The scroller reloads before the index resets so the cells match the new data.
        scroller.ReloadData();

        currentCellIndex = 0;
        PageDotsUpdate();
        MenuNameUpdate(EPlayerGroupType.ForCurrency);
        CurrentPlayerGroupType = EPlayerGroupType.ForCurrency;

        if (onScrolled != null)
        {
            onScrolled(EPlayerGroupType.ForCurrency);
        }
    }

    private IEnumerator PostBegin()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Waits two frames first so the layout is built before jumping to data index 3.
        scroller.JumpToDataIndex(3, 0.5f, 0.5f, false, EnhancedScroller.TweenType.easeOutSine, 0.5f, null);

        currentCellIndex = 3;
        PageDotsUpdate();
        MenuNameUpdate(EPlayerGroupType.Premium);

        if (onScrolled != null)
        {
            onScrolled(EPlayerGroupType.Premium);
        }
    }

    private void PageDotsUpdate()
    {
        for (int i = 0; i < scrollPageDots.Count; i++)
        {
            var pageDotColor = scrollPageDots[i].color;

            // The current page dot is fully opaque; the others are shown at 35% alpha.
            if (currentCellIndex == i)
            {
                pageDotColor.a = 1f;
                scrollPageDots[i].color = pageDotColor;
            }
            else
            {
                pageDotColor.a = 0.35f;
                scrollPageDots[i].color = pageDotColor;
            }
        }
    }

    private void MenuNameUpdate(EPlayerGroupType playerGroupType)
    {
        // Find returns null if no title entry matches the group, and the lines below would then
        // throw.
        ScrollTitleData scrollTitleData = titlesData.Find(x => x.PlayerGroupType == playerGroupType);

        listTitleImage.color = scrollTitleData.color;
        listTitleText.color = scrollTitleData.textColor;
        // titleStr is an I2 Localization term key, not display text.
        listTitleText.text = I2.Loc.LocalizationManager.GetTermTranslation(scrollTitleData.titleStr);

        bgBlurImage.color = scrollTitleData.color;
    }


    private void OnPlayerClick(PlayerData playerData)
    {
        UnityEngine.Debug.Log("[GroupPlayersPanel::OnPlayerClick] " +
            playerData.PlayerType.ToString() + " " +
            playerData.groupType.ToString());
        if (onBottleClick != null)
        {
            onBottleClick(playerData);
        }
    }

    #region EnhancedScrollerSample Implementation
    /// <summary>
    /// This gets the cell view to be displayed for the given data index.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell.</param>
    /// <param name="dataIndex">The index of the data the cell should show.</param>
    /// <param name="cellIndex">The index of the cell in the scroller.</param>
    /// <returns>The cell view for the scroller to use.</returns>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // first, we get a cell from the scroller by passing a prefab.
        // if the scroller finds one it can recycle it will do so, otherwise
        // it will create a new cell.
        var cellView = scroller.GetCellView(itemPrefab) as GroupPlayersView;
        cellView.name = "Cell " + dataIndex.ToString();
        cellView.UpdateByData(curItemsData[dataIndex]);
        // Recycled cells are rebound on every request, so click handlers are reassigned each time.
        cellView.onBottleClick = OnPlayerClick;
        return cellView;
    }

    /// <summary>
    /// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have
    /// to be uniform. For vertical scrollers the cell size will be the height. For horizontal scrollers the
    /// cell size will be the width.
    /// </summary>
    /// <param name="scroller">The scroller that is requesting the cell size.</param>
    /// <returns>The size of the cell.</returns>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellSize;
    }

    /// <summary>
    /// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
    /// </summary>
    /// <param name="scroller">The scroller that is asking for the data size.</param>
    /// <returns>The number of cells to have room for. </returns>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return curItemsData.Count;
    }

    #endregion
}
