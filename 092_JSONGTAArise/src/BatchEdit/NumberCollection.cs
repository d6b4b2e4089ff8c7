namespace JSON.GTA.Arise.BatchEdit
{
    /// <summary>
    /// 数字列表，确定起始位置后自动生成整形元素集合.
    /// </summary>
    class NumberCollection
    {
        /// <summary>
        /// Collection is rebuilt each time either bound is set; it is empty while EndIndex is
        /// below StartIndex.
        /// </summary>
        private int _startIndex;
        private int _endIndex;

        /// <summary>
        /// 获取数字集合.
        /// </summary>
        public int[] Collection { get; private set; }

        /// <summary>
        /// 获取或设置起始数字.
        /// </summary>
        public int StartIndex { get => _startIndex; set { _startIndex = value; CreateCollection(); } }

        /// <summary>
        /// 获取或设置结束数字.
        /// </summary>
        public int EndIndex { get => _endIndex; set { _endIndex = value; CreateCollection(); } }

        private void CreateCollection()
        {
            // When EndIndex is below StartIndex, Collection is empty.
            if (EndIndex >= StartIndex)
            {
                // 注意：数量从1开始算起，所以个数加1
                Collection = new int[EndIndex - StartIndex + 1];

                // Both ends are included. Example: start 3 and end 6 give {3, 4, 5, 6}.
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
