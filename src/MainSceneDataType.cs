/// <summary>
/// Types shared by the main scene's list pages, buttons and MainSceneViewController.
/// </summary>
public static class MainSceneDataType
{
    /// <summary>
    /// The way the carousel pages move. On left every page moves one slot left, so the page on
    /// the right (slot 3) comes to the front and shows the following content; on right the page
    /// on the left (slot 1) comes to the front and shows the preceding content.
    /// </summary>
    public enum EPageFlippingType
    {
        left,
        right,
    }

    /// <summary>
    /// Which button was pressed. The type buttons (set on each MainSceneTypeBtn in the scene)
    /// switch the list to the type they name.
    /// </summary>
    public enum EButtonType
    {
        LeftButton,
        RightButton,
        ListItemActionButton,
        ListItemDetailButton,
        InListSwitchCategoryButton,
        VideoVRTypeButton,
        Video3DTypeButton,
        WebTypeButton,
        SearchTypeButton,
    }

    public class MainSceneButtonArgs
    {
        public EButtonType buttonType;
        /// <summary>
        /// The video id for list item buttons, the category position for category buttons.
        /// </summary>
        public int index;
        /// <summary>
        /// The tile whose detail button was pressed.
        /// </summary>
        public MainSceneItem mainSceneItem;
    }

    /// <summary>
    /// The window of content indexes one list page shows: from the start index (included) to the
    /// end index (excluded). For example a page of 8 starting at 16 shows 16 to 23.
    /// </summary>
    public class ListRange
    {
        private int mStart;
        private int mEnd;
        private int mPageSize;

        public ListRange(int startIndex, int pageSize)
        {
            mPageSize = pageSize;
            ResetRange(startIndex);
        }

        /// <summary>
        /// A page of the list's page size starting at startIndex.
        /// </summary>
        public void ResetRange(int startIndex)
        {
            mStart = startIndex;
            mEnd = startIndex + mPageSize;
        }

        /// <summary>
        /// A window other than the page size, as the controller decides for web lists. The page
        /// size used for the preceding page stays.
        /// </summary>
        public void SetStartAndEndRange(int startIndex, int endIndex)
        {
            mStart = startIndex;
            mEnd = endIndex;
        }

        public int GetStartRange()
        {
            return mStart;
        }

        public int GetEndRange()
        {
            return mEnd;
        }

        /// <summary>
        /// The start index of the page that follows this one (left) or precedes it (right). It may
        /// lie outside the content, e.g. negative before the first page; the list then stays
        /// empty.
        /// </summary>
        public int GetNextRangeIndex(EPageFlippingType flippingType)
        {
            if (flippingType == EPageFlippingType.left)
            {
                return mEnd;
            }
            return mStart - mPageSize;
        }

        public bool InRange(int index)
        {
            return index >= mStart && index < mEnd;
        }
    }
}
