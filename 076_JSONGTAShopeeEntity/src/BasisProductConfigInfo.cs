using System;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 商品基础信息模板（类目、物流、发货天数、预购、状况），按 ID 存为 XML 文件
    /// </summary>
    [Serializable]
    public class BasisProductConfigInfo
    {
        public Guid ID { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string FileName { get; set; }

        public long CategoryID { get; set; }

        public ShopeeLogistics[] Logistics { get; set; }

        public int ShipToDays { get; set; }

        public bool IsPreorder { get; set; }

        public ProductConditionType Condition { get; set; }

        public DescRetainType IsRetainDescImg { get; set; }

        public double GrossWeight { get; set; }

        public double PackageLength { get; set; }

        public double PackageWidth { get; set; }

        public double PackageHeight { get; set; }

        /// <summary>
        /// 保存前的校验信息，没有名称时不保存
        /// </summary>
        public string Error
        {
            get { return string.IsNullOrWhiteSpace(FileName) ? "请输入模板名称" : null; }
        }
    }
}
