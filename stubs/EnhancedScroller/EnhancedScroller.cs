// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): the EnhancedScroller component, laying its delegate's cells as pages.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// A paged scroller: the viewport shows one cell at a time. ReloadData asks the delegate for a
    /// cell view per data index and lays them one after another under the container; only the cell
    /// of the current page is active. JumpToDataIndex moves to a cell (at once, or scrolling over
    /// tweenTime) and raises scrollerSnapped when it settles there.
    /// </summary>
    public class EnhancedScroller : MonoBehaviour
    {
        public enum ScrollDirectionEnum
        {
            Vertical,
            Horizontal
        }

        public enum TweenType
        {
            immediate,
            linear,
            spring,
            easeInQuad,
            easeOutQuad,
            easeInOutQuad,
            easeInCubic,
            easeOutCubic,
            easeInOutCubic,
            easeInQuart,
            easeOutQuart,
            easeInOutQuart,
            easeInQuint,
            easeOutQuint,
            easeInOutQuint,
            easeInSine,
            easeOutSine,
            easeInOutSine,
            easeInExpo,
            easeOutExpo,
            easeInOutExpo,
            easeInCirc,
            easeOutCirc,
            easeInOutCirc,
            easeInBounce,
            easeOutBounce,
            easeInOutBounce,
            easeInBack,
            easeOutBack,
            easeInOutBack,
            easeInElastic,
            easeOutElastic,
            easeInOutElastic
        }

        public ScrollDirectionEnum scrollDirection = ScrollDirectionEnum.Horizontal;

        /// <summary>
        /// Gap between cells.
        /// </summary>
        public float spacing;

        /// <summary>
        /// Parent of the cell views; the scroller's own transform when not set.
        /// </summary>
        [SerializeField] private RectTransform container = null;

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
        private float scrollPosition;
        private int currentCellIndex;

        private bool tweening;
        private float tweenStart;
        private float tweenEnd;
        private float tweenDuration;
        private float tweenElapsed;
        private Ease tweenEase;
        private int tweenCellIndex;
        private Action tweenComplete;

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

        public int NumberOfCells
        {
            get { return activeCellViews.Count; }
        }

        /// <summary>
        /// Data index of the page shown (0 with no cells).
        /// </summary>
        public int StartDataIndex
        {
            get
            {
                EnhancedScrollerCellView view = CellAt(currentCellIndex);
                return view != null ? view.dataIndex : 0;
            }
        }

        /// <summary>
        /// Distance scrolled from the first cell's start, in the cells' size unit.
        /// </summary>
        public float ScrollPosition
        {
            get { return scrollPosition; }
        }

        public bool IsTweening
        {
            get { return tweening; }
        }

        private Transform Container
        {
            get { return container != null ? (Transform)container : transform; }
        }

        /// <summary>
        /// Rebuilds every cell through the delegate (recycling the old views) and shows the page at
        /// scrollPositionFactor (0 = first, 1 = last). With no delegate yet, the reload waits for
        /// one.
        /// </summary>
        public void ReloadData(float scrollPositionFactor = 0f)
        {
            if (scrollerDelegate == null)
            {
                reloadPending = true;
                return;
            }
            reloadPending = false;
            tweening = false;
            tweenComplete = null;

            foreach (EnhancedScrollerCellView view in activeCellViews)
            {
                Recycle(view);
            }
            activeCellViews.Clear();
            cellOffsets.Clear();
            cellSizes.Clear();

            int count = Math.Max(0, scrollerDelegate.GetNumberOfCells(this));
            float offset = 0f;
            for (int dataIndex = 0; dataIndex < count; dataIndex++)
            {
                float size = scrollerDelegate.GetCellViewSize(this, dataIndex);
                cellOffsets.Add(offset);
                cellSizes.Add(size);
                offset += size + spacing;
            }

            for (int cellIndex = 0; cellIndex < count; cellIndex++)
            {
                EnhancedScrollerCellView view = scrollerDelegate.GetCellView(this, cellIndex, cellIndex);
                if (view == null)
                {
                    Debug.LogError("[EnhancedScroller] the delegate gave no cell view for data index " + cellIndex);
                    continue;
                }
                recycledCellViews.Remove(view);
                view.cellIndex = activeCellViews.Count;
                view.dataIndex = cellIndex;
                view.active = true;
                if (view.transform.parent != Container)
                {
                    view.transform.SetParent(Container, false);
                }
                activeCellViews.Add(view);
            }

            float factor = Mathf.Clamp01(scrollPositionFactor);
            currentCellIndex = activeCellViews.Count > 0 ? Mathf.RoundToInt(factor * (activeCellViews.Count - 1)) : 0;
            SetScrollPosition(activeCellViews.Count > 0 ? cellOffsets[currentCellIndex] : 0f);
        }

        /// <summary>
        /// A view for the delegate to fill: a recycled one with the prefab's cellIdentifier, else a
        /// new copy of the prefab under the container.
        /// </summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            recycledCellViews.RemoveAll(view => view == null);
            EnhancedScrollerCellView cellView = recycledCellViews.Find(view => view.cellIdentifier == cellPrefab.cellIdentifier);
            if (cellView != null)
            {
                recycledCellViews.Remove(cellView);
            }
            else
            {
                cellView = Instantiate(cellPrefab, Container, false);
                cellView.cellIdentifier = cellPrefab.cellIdentifier;
            }
            cellView.active = true;
            return cellView;
        }

        /// <summary>
        /// Moves to the cell of the data index: at once for TweenType.immediate or no tweenTime,
        /// else scrolling there over tweenTime seconds. On arrival its page is the only active one,
        /// scrollerSnapped is raised, then jumpComplete is called. The offsets place a point of the
        /// cell (cellOffset, 0..1) at a point of the one-page viewport (scrollerOffset, 0..1).
        /// </summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f, bool useSpacing = true, TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            if (reloadPending && scrollerDelegate != null)
            {
                ReloadData();
            }

            int cellIndex = activeCellViews.FindIndex(view => view != null && view.dataIndex == dataIndex);
            if (cellIndex < 0)
            {
                Debug.LogWarning("[EnhancedScroller] no cell for data index " + dataIndex + " (" + activeCellViews.Count + " cells)");
                return;
            }

            // The viewport is one page as large as the cell, so spacing does not shift the cell in it.
            float target = cellOffsets[cellIndex] + (cellOffset - scrollerOffset) * cellSizes[cellIndex];

            if (tweenType == TweenType.immediate || tweenTime <= 0f)
            {
                tweening = false;
                tweenComplete = null;
                SetScrollPosition(target);
                Settle(cellIndex, jumpComplete);
                return;
            }

            tweening = true;
            tweenStart = scrollPosition;
            tweenEnd = target;
            tweenDuration = tweenTime;
            tweenElapsed = 0f;
            tweenEase = ToEase(tweenType);
            tweenCellIndex = cellIndex;
            tweenComplete = jumpComplete;
        }

        /// <summary>
        /// The laid cell view showing the data index, or null.
        /// </summary>
        public EnhancedScrollerCellView GetCellViewAtDataIndex(int dataIndex)
        {
            return activeCellViews.Find(view => view != null && view.dataIndex == dataIndex);
        }

        private void Update()
        {
            if (reloadPending && scrollerDelegate != null)
            {
                ReloadData();
            }

            if (tweening)
            {
                tweenElapsed += Time.unscaledDeltaTime;
                float fraction = tweenDuration > 0f ? Mathf.Clamp01(tweenElapsed / tweenDuration) : 1f;
                SetScrollPosition(tweenStart + (tweenEnd - tweenStart) * EaseCurves.Evaluate(tweenEase, fraction));
                if (fraction >= 1f)
                {
                    tweening = false;
                    Action complete = tweenComplete;
                    tweenComplete = null;
                    Settle(tweenCellIndex, complete);
                }
            }
        }

        private void Settle(int cellIndex, Action jumpComplete)
        {
            EnhancedScrollerCellView view = CellAt(cellIndex);
            currentCellIndex = cellIndex;
            ShowPage(cellIndex);

            CellViewSnappedDelegate snapped = scrollerSnapped;
            if (snapped != null && view != null)
            {
                snapped(this, cellIndex, view.dataIndex, view);
            }
            if (jumpComplete != null)
            {
                jumpComplete();
            }
        }

        /// <summary>
        /// Moves the cells to the scroll position and shows the page nearest to it.
        /// </summary>
        private void SetScrollPosition(float position)
        {
            scrollPosition = position;
            for (int cellIndex = 0; cellIndex < activeCellViews.Count; cellIndex++)
            {
                EnhancedScrollerCellView view = activeCellViews[cellIndex];
                if (view == null)
                {
                    continue;
                }
                float along = cellOffsets[cellIndex] - scrollPosition;
                view.transform.localPosition = scrollDirection == ScrollDirectionEnum.Horizontal
                    ? new Vector3(along, 0f, 0f)
                    : new Vector3(0f, -along, 0f);
            }
            ShowPage(NearestCell(position));
        }

        private void ShowPage(int pageIndex)
        {
            if (activeCellViews.Count == 0)
            {
                return;
            }
            currentCellIndex = pageIndex;
            for (int cellIndex = 0; cellIndex < activeCellViews.Count; cellIndex++)
            {
                EnhancedScrollerCellView view = activeCellViews[cellIndex];
                if (view != null && view.gameObject.activeSelf != (cellIndex == pageIndex))
                {
                    view.gameObject.SetActive(cellIndex == pageIndex);
                }
            }
        }

        private int NearestCell(float position)
        {
            int nearest = 0;
            float best = float.MaxValue;
            for (int cellIndex = 0; cellIndex < cellOffsets.Count; cellIndex++)
            {
                float distance = Math.Abs(cellOffsets[cellIndex] - position);
                if (distance < best)
                {
                    best = distance;
                    nearest = cellIndex;
                }
            }
            return nearest;
        }

        private EnhancedScrollerCellView CellAt(int cellIndex)
        {
            return cellIndex >= 0 && cellIndex < activeCellViews.Count ? activeCellViews[cellIndex] : null;
        }

        private void Recycle(EnhancedScrollerCellView view)
        {
            if (view == null)
            {
                return;
            }
            view.active = false;
            view.gameObject.SetActive(false);
            if (!recycledCellViews.Contains(view))
            {
                recycledCellViews.Add(view);
            }
        }

        private static Ease ToEase(TweenType tweenType)
        {
            switch (tweenType)
            {
                case TweenType.linear:
                    return Ease.Linear;
                case TweenType.spring:
                    return Ease.OutElastic;
                default:
                {
                    // easeOutSine -> OutSine, and so on.
                    string name = tweenType.ToString();
                    string easeName = char.ToUpperInvariant(name[4]) + name.Substring(5);
                    return Enum.TryParse(easeName, out Ease ease) ? ease : Ease.Linear;
                }
            }
        }
    }
}
