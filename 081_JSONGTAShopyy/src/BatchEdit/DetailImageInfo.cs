/*
 * Holds a trimmed detail-image address with two counters that both start at the given count (1 by
 * default). Compare trims the candidate before matching it, and a null candidate never matches.
 */
using System;

namespace JSON.GTA.Shopyy.BatchEdit
{
    /// <summary>
    /// 详情图片信息
    /// </summary>
    class DetailImageInfo
    {
        public DetailImageInfo(string src, int count = 1)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }

            this.Src = src.Trim();
            this.ProductCount = count;
            this.Count = count;
        }


        public string Src { get; private set; }

        public string AlableSrc { get; set; }


        public int ProductCount { get; set; }

        public int Count { get; set; }

        public bool Compare(string value)
        {
            return value != null && value.Trim() == this.Src;
        }


        public override string ToString()
        {

            return Src;
        }
    }
}
