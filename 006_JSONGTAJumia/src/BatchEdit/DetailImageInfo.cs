using System;

namespace JSON.GTA.Jumia.BatchEdit
{
    /// <summary>
    /// An image found in the selected products' descriptions, with the number of products that hold it.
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
            ProductCount = count;
        }

        public string Src { get; private set; }

        public int ProductCount { get; set; }

        public override string ToString()
        {
            return Src;
        }
    }
}
