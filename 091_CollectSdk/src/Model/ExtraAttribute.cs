/*
 * Plain data holder for additional product settings: bulk pricing, tags, unit, main images,
 * keywords and pack sale. It has no logic, so any link between fields, such as the bulk flag and
 * the minimum quantity, rests with its callers.
 */
namespace CollectSdk.Model
{
    public class ExtraAttribute
    {
        /// <summary>
        /// 是否批量
        /// </summary>
        public int IsBulk { get; set; }
        /// <summary>
        /// 批发价起订量
        /// </summary>
        public int BulkMinQuautity { get; set; }
        /// <summary>
        ///   批发折扣
        /// </summary>
        public double BulkDisCount { get; set; }
        /// <summary>
        /// 标签
        /// </summary>
        public string Tags { get; set; }
        public string ProductUnit { get; set; }

        /// <summary>
        /// 主图地址
        /// </summary>
        public string[] ProductGroup { get; set; }
        public int IsPackSale { get; set; }
        public string Keyword { get; set; }
        public string Productmorekeyword1 { get; set; }
        public string Productmorekeyword2 { get; set; }
        public int PackSaleCount { get; set; }
        
    }
}
