/*
 * Edits the SellerSku code of every SKU with the single-value text processors from TextModelBase,
 * leaving products marked as online unchanged. The online flag is read once per product in
 * GetValue and carried in Info so that Process can check it.
 */
using JSON.GTA.Lazada.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class SellerSkuModel : ModelBase<SellerSkuModel.Info, string>
    {
        public override string Title
        {
            get {return  "价格:商家编码";}
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return TextModelBase.ProcessorsForSingle;
        }

        /// <summary>
        /// The IsOnlinePro test sits inside the loop, so for online products the loop runs but no
        /// SKU changes.
        /// </summary>
        protected override Info Process(Info value, BatchEditBase.IProcessor processor, object argument)
        {
           if (value.SkuPrices != null && value.SkuPrices.Count>0)
           {
                foreach (var item in value.SkuPrices)
                {
                    if (!value.IsOnlinePro)
                        item.SellerSku =  processor.Process(item.SellerSku,argument) ;
                }
            }

            return value;
        }

        /// <summary>
        /// Both the live SKU collection and the product's IsOnlinePro flag are captured here. Edits
        /// made in Process land on those same SKU objects.
        /// </summary>
        protected override Info GetValue(LazadaProduct product)
        {
            return new Info(product.SkuPrices, product.IsOnlinePro);
        }

        /// <summary>
        /// For online products the collection comes back unchanged, so writing it back has no
        /// effect.
        /// </summary>
        protected override void SetValue(ref LazadaProduct product, Info value)
        {
            product.SkuPrices = value.SkuPrices;
        }

        public class Info
        {
            public ReadOnlyCollection<LazadaSkuPrice> SkuPrices { get; private set; }
            /// <summary>
            /// 验证产品是否为线上产品
            /// </summary>
            public bool IsOnlinePro { get; set; }
            public Info(ReadOnlyCollection<LazadaSkuPrice> skuPrices, bool isOnlinePro)
            {
                SkuPrices = skuPrices;
                IsOnlinePro = isOnlinePro;
            }
        }
    }
}
