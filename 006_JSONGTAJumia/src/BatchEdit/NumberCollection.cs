namespace JSON.GTA.Jumia.BatchEdit
{
    internal class NumberCollection
    {
        private int _startIndex;
        private int _endIndex;

        public int[] Collection { get; private set; }

        public int StartIndex
        {
            get { return _startIndex; }
            set { _startIndex = value; CreateCollection(); }
        }

        public int EndIndex
        {
            get { return _endIndex; }
            set { _endIndex = value; CreateCollection(); }
        }

        /// <summary>
        /// The array is rebuilt each time a bound is set; it is empty while EndIndex is below
        /// StartIndex. Example: 3 to 6 gives {3,4,5,6}.
        /// </summary>
        private void CreateCollection()
        {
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
