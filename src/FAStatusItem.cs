namespace FA.FrameCommon
{
    /// <summary>
    /// One indicator of a status strip, as StatusInfoGenerator formulates it.
    /// </summary>
    public class FAStatusItem
    {
        private readonly string mStripName;
        private readonly int mGroup;
        private readonly int mIndicatorIndex;
        private readonly bool mIsShown;
        private readonly bool mIsTextShown;
        private readonly string mTextKey;
        private readonly string mDescriptorKey;

        public FAStatusItem(string stripName, int group, int indicatorIndex, bool isShown, bool isTextShown, string textKey, string descriptorKey)
        {
            this.mStripName = stripName;
            this.mGroup = group;
            this.mIndicatorIndex = indicatorIndex;
            this.mIsShown = isShown;
            this.mIsTextShown = isTextShown;
            this.mTextKey = textKey;
            this.mDescriptorKey = descriptorKey;
        }

        /// <summary>
        /// Name of the strip that shows the item; empty for service mode.
        /// </summary>
        public string StripName
        {
            get
            {
                return this.mStripName;
            }
        }

        /// <summary>
        /// Group of the strip.
        /// </summary>
        public int Group
        {
            get
            {
                return this.mGroup;
            }
        }

        /// <summary>
        /// Index of the indicator within the strip.
        /// </summary>
        public int IndicatorIndex
        {
            get
            {
                return this.mIndicatorIndex;
            }
        }

        /// <summary>
        /// Whether the item is shown.
        /// </summary>
        public bool IsShown
        {
            get
            {
                return this.mIsShown;
            }
        }

        /// <summary>
        /// Whether the item's text is shown beside the indicator.
        /// </summary>
        public bool IsTextShown
        {
            get
            {
                return this.mIsTextShown;
            }
        }

        /// <summary>
        /// Resource key of the text; empty when there is none.
        /// </summary>
        public string TextKey
        {
            get
            {
                return this.mTextKey;
            }
        }

        /// <summary>
        /// Resource key of the descriptor; empty when there is none.
        /// </summary>
        public string DescriptorKey
        {
            get
            {
                return this.mDescriptorKey;
            }
        }
    }
}
