using System;
using System.Collections.Generic;

namespace JSON.GTA.Shopee.BatchEdit
{
    /// <summary>
    /// A description image the batch editor may replace: its address, the merged images it stands for,
    /// and how many of the selected products use it.
    /// </summary>
    public class DetailImageInfo
    {
        public DetailImageInfo(string src, int count = 1)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }
            Src = src.Trim();
            Count = count;
        }

        public string Src { get; private set; }

        public List<string> ImageMergeList { get; set; }

        public int Count { get; set; }

        public override string ToString()
        {
            return Src;
        }
    }
}
