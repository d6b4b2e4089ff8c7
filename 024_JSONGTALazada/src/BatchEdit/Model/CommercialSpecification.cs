/*
 * Edits a product's SKU list together with its category id, using two AddLazadaSkuPrice processors
 * bound to the shop given at construction. One is created with the "Add" mode text and one with
 * "delete". Only the SKU list is written back; the category id travels along for the processors to
 * read.
 */
using JSON.GTA.Lazada.Entity;
using System.Collections.ObjectModel;
using JSON.GTA.Lazada.BatchEdit.Processor;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class CommercialSpecification: SimpleModelBase<SkuPropertyInfo>
    {
        OnlineShop CurrentShop;

        public CommercialSpecification(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }
        public override string Title
        {
            get { return "商品规格(线上产品不允许修改)"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]
            {   
                new AddLazadaSkuPrice(CurrentShop, "Add"),
                
                new AddLazadaSkuPrice(CurrentShop,"delete")
            };
        }
        /// <summary>
        /// A new SkuPropertyInfo is built on each call, but it holds the product's own SkuPrices
        /// collection rather than a copy.
        /// </summary>
        protected override SkuPropertyInfo GetValue(LazadaProduct product)
        {
            return new SkuPropertyInfo() {  SkuPrices = product.SkuPrices, CategoryId = product.CategoryId };
        }

        protected override void SetValue(ref LazadaProduct product, SkuPropertyInfo value)
        {
            product.SkuPrices = value.SkuPrices;
        }
    }
    public class SkuPropertyInfo
    {
        /// <summary>
        /// 获取规格列表
        /// </summary>
        public ReadOnlyCollection<LazadaSkuPrice> SkuPrices { get; set; }
        /// <summary>
        /// 分类ID
        /// </summary>
        public long CategoryId { get; set; }

        /// <summary>
        /// 验证产品是否为线上产品
        /// </summary>
        public bool IsOnlinePro { get; set; }
    }
}
