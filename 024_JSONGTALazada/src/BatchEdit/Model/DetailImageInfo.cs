/*
 * Describes one image address found in product details, with counters for how many products use it
 * and how many were replaced. The address is trimmed when stored and compared against trimmed
 * input.
 */
using JSON.GTA.Lazada.Entity;
namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class DetailImageInfo
    {
        /// <summary>
        /// 获取图片地址
        /// </summary>
        public string Src { get; private set; }

        /// <summary>
        /// 获取或设置可视图片地址
        /// </summary>
        public string AlableSrc { get; set; }

        /// <summary>
        /// 获取相关产品数量
        /// </summary>
        public int ProductCount { get; set; }

        /// <summary>
        /// 获取或设置被替换的产品数量
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// src must not be null. ProductCount and Count both start at count, which defaults to 1.
        /// </summary>
        public DetailImageInfo(string src, int count = 1)
        {
            if (src == null)
            {
                throw new System.ArgumentNullException("src");
            }

            this.Src = src.Trim();
            this.ProductCount = count;
            this.Count = count;
        }

        public bool Compare(string value)
        {
            // Null never matches. Otherwise the input is trimmed and compared case-sensitively, so
            // " a.jpg " matches a Src of "a.jpg".
            return value != null && value.Trim() == this.Src;
        }

        public override string ToString()
        {
            return this.Src;
        }
    }

}
