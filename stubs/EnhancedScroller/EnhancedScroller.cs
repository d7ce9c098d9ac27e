// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): the EnhancedScroller component, laying its delegate's cells as pages.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// A horizontal paged scroller: the viewport shows one cell at a time. ReloadData asks the
    /// delegate for a cell view per data index and lays them one after another under the scroller;
    /// only the cell of the current page is active. JumpToDataIndex moves to a cell at once and
    /// raises scrollerSnapped.
    /// </summary>
    public class EnhancedScroller : MonoBehaviour
    {
        public enum TweenType
        {
            immediate,
            easeOutSine
        }

        /// <summary>
        /// Raised when the scroller settles on a cell after JumpToDataIndex.
        /// </summary>
        public event CellViewSnappedDelegate scrollerSnapped;

        private IEnhancedScrollerDelegate scrollerDelegate;
        private bool reloadPending;

        private readonly List<EnhancedScrollerCellView> activeCellViews = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> recycledCellViews = new List<EnhancedScrollerCellView>();
        private readonly List<float> cellOffsets = new List<float>();
        private readonly List<float> cellSizes = new List<float>();

        /// <summary>
        /// The data source; setting it asks for a reload, done in the scroller's next Update.
        /// </summary>
        public IEnhancedScrollerDelegate Delegate
        {
            get { return scrollerDelegate; }
            set
            {
                scrollerDelegate = value;
                reloadPending = true;
            }
        }

        /// <summary>
        /// Rebuilds every cell through the delegate (recycling the old views) and shows the first
        /// page. With no delegate yet, the reload waits for one.
        /// </summary>
        public void ReloadData()
        {
            if (scrollerDelegate == null)
            {
                reloadPending = true;
                return;
            }
            reloadPending = false;

            foreach (EnhancedScrollerCellView view in activeCellViews)
            {
                view.gameObject.SetActive(false);
                recycledCellViews.Add(view);
            }
            activeCellViews.Clear();
            cellOffsets.Clear();
            cellSizes.Clear();

            int count = scrollerDelegate.GetNumberOfCells(this);
            float offset = 0f;
            for (int dataIndex = 0; dataIndex < count; dataIndex++)
            {
                float size = scrollerDelegate.GetCellViewSize(this, dataIndex);
                cellOffsets.Add(offset);
                cellSizes.Add(size);
                offset += size;
            }

            for (int cellIndex = 0; cellIndex < count; cellIndex++)
            {
                EnhancedScrollerCellView view = scrollerDelegate.GetCellView(this, cellIndex, cellIndex);
                view.cellIndex = cellIndex;
                view.dataIndex = cellIndex;
                activeCellViews.Add(view);
            }

            SetScrollPosition(0f);
            ShowPage(0);
        }

        /// <summary>
        /// A view for the delegate to fill: a recycled one, else a new copy of the prefab under the
        /// scroller.
        /// </summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            if (recycledCellViews.Count > 0)
            {
                EnhancedScrollerCellView recycled = recycledCellViews[0];
                recycledCellViews.RemoveAt(0);
                return recycled;
            }
            return Instantiate(cellPrefab, transform, false);
        }

        /// <summary>
        /// Moves to the cell of the data index at once (the tween settings are accepted, the move
        /// is not animated): its page becomes the only active one, scrollerSnapped is raised, then
        /// jumpComplete is called. The offsets place a point of the cell (cellOffset, 0..1) at a
        /// point of the one-page viewport (scrollerOffset, 0..1).
        /// </summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f, bool useSpacing = true, TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            if (reloadPending && scrollerDelegate != null)
            {
                ReloadData();
            }

            int cellIndex = activeCellViews.FindIndex(view => view.dataIndex == dataIndex);
            if (cellIndex < 0)
            {
                Debug.LogWarning("[EnhancedScroller] no cell for data index " + dataIndex + " (" + activeCellViews.Count + " cells)");
                return;
            }

            SetScrollPosition(cellOffsets[cellIndex] + (cellOffset - scrollerOffset) * cellSizes[cellIndex]);
            ShowPage(cellIndex);

            EnhancedScrollerCellView cellView = activeCellViews[cellIndex];
            if (scrollerSnapped != null)
            {
                scrollerSnapped(this, cellIndex, cellView.dataIndex, cellView);
            }
            if (jumpComplete != null)
            {
                jumpComplete();
            }
        }

        private void Update()
        {
            if (reloadPending && scrollerDelegate != null)
            {
                ReloadData();
            }
        }

        /// <summary>
        /// Moves the cells so that the scroll position is at the viewport's start.
        /// </summary>
        private void SetScrollPosition(float position)
        {
            for (int cellIndex = 0; cellIndex < activeCellViews.Count; cellIndex++)
            {
                activeCellViews[cellIndex].transform.localPosition = new Vector3(cellOffsets[cellIndex] - position, 0f, 0f);
            }
        }

        private void ShowPage(int pageIndex)
        {
            for (int cellIndex = 0; cellIndex < activeCellViews.Count; cellIndex++)
            {
                EnhancedScrollerCellView view = activeCellViews[cellIndex];
                if (view.gameObject.activeSelf != (cellIndex == pageIndex))
                {
                    view.gameObject.SetActive(cellIndex == pageIndex);
                }
            }
        }
    }
}
