using System.Collections.Generic;

namespace JSON.GTA.Choice.BatchEdit
{
    /// <summary>
    /// An image found in the selected products' descriptions: its address, how often it appears,
    /// and the numbers of the descriptions that hold it.
    /// </summary>
    public class DetailImageInfo
    {
        public DetailImageInfo(string src, int count, int index)
        {
            if (src == null)
            {
                throw new System.ArgumentNullException("src");
            }
            Src = src.Trim();
            Count = count;
            Indexs = new List<int> { index };
        }

        public string Src { get; private set; }

        public int Count { get; set; }

        public List<int> Indexs { get; private set; }

        /// <summary>
        /// Other addresses of the same picture that were counted under this one.
        /// </summary>
        public List<string> ImageMergeList { get; } = new List<string>();

        public bool Compare(string value)
        {
            return value != null && value.Trim() == Src;
        }

        public override string ToString()
        {
            return Src;
        }
    }
}
