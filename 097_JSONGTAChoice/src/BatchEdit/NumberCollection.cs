/*
 * Holds the inclusive run of integers from StartIndex to EndIndex in Collection, rebuilding the
 * array whenever either bound is set.
 */
namespace JSON.GTA.Choice.BatchEdit
{
    class NumberCollection
    {
        /// <summary>
        /// Stays null until StartIndex or EndIndex is first assigned, because only their setters
        /// fill it.
        /// </summary>
        public int[] Collection { get; private set; }

        #region StartIndex

        /// <summary>
        /// 开始索引
        /// </summary>
        private int _startIndex = 0;

        /// <summary>
        /// 开始索引
        /// </summary>
        public int StartIndex
        {
            get { return _startIndex; }
            set
            {
                _startIndex = value;
                // Every assignment rebuilds the array. Setting StartIndex to 10 while EndIndex is
                // still 0 briefly leaves an empty array; setting EndIndex to 12 afterwards gives
                // [10, 11, 12].
                CreateCollection();
            }
        }

        #endregion

        #region EndIndex

        /// <summary>
        /// 结束索引
        /// </summary>
        private int _endIndex = 0;

        /// <summary>
        /// 结束索引
        /// </summary>
        public int EndIndex
        {
            get { return _endIndex;}
            set
            {
                _endIndex = value;
                CreateCollection();
            }
        }

        #endregion

        private void CreateCollection()
        {
            // When EndIndex is below StartIndex, Collection is empty.
            if (EndIndex >= StartIndex)
            {
                Collection = new int[EndIndex - StartIndex + 1];
                for (int i = 0; i < Collection.Length; i++)
                {
                    Collection[i] = StartIndex + i;
                }
            }
            else
            {
                Collection = new int[0];
            }
        }
    }
}
