// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): the cell view base class, the scroller's delegate interface and its snap callback type.
using System;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// Raised when the scroller settles on a cell.
    /// </summary>
    public delegate void CellViewSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex, EnhancedScrollerCellView cellView);

    /// <summary>
    /// What the scroller asks of the object that owns its data.
    /// </summary>
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);

        /// <summary>
        /// Width (horizontal scroller) or height (vertical) of the data index's cell.
        /// </summary>
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        /// <summary>
        /// The filled cell view for the data index, normally from scroller.GetCellView(prefab).
        /// </summary>
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    /// <summary>
    /// Base class of the views the scroller lays out.
    /// </summary>
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        /// <summary>
        /// Position of the view in the scroller's list of cells.
        /// </summary>
        [NonSerialized] public int cellIndex;

        /// <summary>
        /// Index of the data the view shows.
        /// </summary>
        [NonSerialized] public int dataIndex;

        /// <summary>
        /// Redraws the view from its data; derived views override it.
        /// </summary>
        public virtual void RefreshCellView()
        {
        }
    }
}
