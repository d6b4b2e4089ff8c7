/*
 * Seller relation response with a success flag, a global currency code and an array of
 * MiraviaSellerRelationInfo entries.
 */
using MS.Miravia.SDK.Seller;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaSellerRelationResult
    {
        // bool操作结果, true 表示成功,false表示失败
        public bool success { get; set; }
        // 全球币种code
        public string global_currency { get; set; }
        // 卖家关系列表
        public MiraviaSellerRelationInfo[] seller_relation_list { get; set; }
    }

}
