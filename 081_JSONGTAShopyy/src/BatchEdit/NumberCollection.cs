#if WPF
namespace JSON.GTA.Shopyy.BatchEdit
#else
namespace GTA.Collect.BatchEdit
#endif
{
    class NumberCollection
    {
        private int _startIndex;
        private int _endIndex;

        public int[] Collection { get; private set; }

        public int StartIndex
        {
            get { return _startIndex; }
            set
            {
                _startIndex = value;
                CreateCollection();
            }
        }

        public int EndIndex
        {
            get { return _endIndex; }
            set
            {
                _endIndex = value;
                CreateCollection();
            }
        }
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
