using System.Collections.ObjectModel;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 产品的一个类目属性及其选中的值
    /// </summary>
    public class ShopeeAttribute
    {
        public long AttrId { get; set; }

        public string AttributeName { get; set; }

        public string AttrType { get; set; }

        public bool IsRequired { get; set; }

        public ReadOnlyCollection<ShopeeAttributeValue> SelectValues { get; set; }

        /// <summary>
        /// 校验错误(为空表示无错误)
        /// </summary>
        public string Error { get; set; }
    }
}
