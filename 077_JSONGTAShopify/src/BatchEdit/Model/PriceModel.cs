/*
 * Batch-edits the selling price of every variant of a product. Process rejects an argument with
 * more than two significant decimal places and shows a message. Otherwise it applies the chosen
 * number processor to each variant's Price in place, and SetValue assigns the same Variants
 * collection back to the product.
 */
using System.Collections.ObjectModel;
using System;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    /// <summary>
    /// 价格与规格:销售价
    /// </summary>
    class PriceModel : ModelBase<PriceModel.Info, double>
    {
        public override string Title
        {
            get
            {
                return "价格与规格:销售价";
            }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }

        /// <summary>
        /// When the decimal check fails, value is returned untouched, and ModelBase then writes the
        /// same collection back.
        /// </summary>
        protected override Info Process(Info value, IProcessor processor, dynamic argument)
        {
            int decimalPlaces = 0;
            double amount = Convert.ToDouble(argument);
            // The decimal count comes from the text of the double: 3.75 gives "3" and "75". Text
            // containing E, which is exponent form, is skipped and counts as 0 decimals.
            string[] parts = amount.ToString().Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2 && parts[1].Length > 0 && !parts[1].ToUpper().Contains("E"))
            {
                int lastIndex = parts[1].Length - 1;
                while (true)
                {
                    // This walks back over trailing zeros. If every digit is '0', lastIndex
                    // reaches -1 and the loop stops.
                    if (parts[1][lastIndex] == '0')
                    {
                        lastIndex--;
                        if (lastIndex < 0)
                            break;
                    }
                    else
                    {
                        break;
                    }
                }
                 // decimalPlaces is the number of significant fractional digits: "1230" gives 3, and "000"
                 // gives 0.
                 decimalPlaces = lastIndex+1;
            }
            // For example, 9.999 gives 3 decimals and is refused, while 9.99 passes.
            if (decimalPlaces > 2)
            {
                MessageBoxHelper.ShowMessage("价格只支持修改两位小数");                
                return value;
            }

            if (value.Variants != null && value.Variants.Count > 0)
            {
                foreach (var item in value.Variants)
                {
                    // Each variant's Price is replaced by the processor's result for its current
                    // price and the raw argument.
                    item.Price = processor.Process(item.Price, argument);                    
                }
            }
            return value;
        }

        protected override Info GetValue(ShopifyProduct product)
        {
            return new Info(product.Variants);
        }

        protected override void SetValue(ref ShopifyProduct product, Info value)
        {
            product.Variants = value.Variants;
        }

        /// <summary>
        /// 模块具体数据结构内容
        /// </summary>
        public class Info
        {
            public ReadOnlyCollection<ShopifyVariantInfo> Variants { get; private set; }

            public Info(ReadOnlyCollection<ShopifyVariantInfo> variants)
            {
                this.Variants = variants;
            }
        }
    }
}
