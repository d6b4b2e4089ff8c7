/*
 * Batch-edits the compare price of every variant of a product. GetValue wraps the product's
 * Variants, and Process refuses an argument with more than two significant decimal places.
 * Otherwise Process runs the chosen number processor on each variant's ComparePrice, and SetValue
 * assigns the same collection back, so the variant objects are changed in place.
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
    /// 价格与规格:零售价
    /// </summary>
    class ComparePriceModel : ModelBase<ComparePriceModel.Info, double>
    {
        public override string Title
        {
            get
            {
                return "价格与规格:零售价";
            }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }

        /// <summary>
        /// The argument is validated before any variant is touched. When it has too many decimals,
        /// a message is shown and value is returned unchanged, so ModelBase still calls SetValue
        /// but nothing has been edited.
        /// </summary>
        protected override Info Process(Info value, IProcessor processor, dynamic argument)
        {
            int decimalPlaces = 0;
            double amount = Convert.ToDouble(argument);
            // Decimals are counted from the text of the double: 12.5 becomes "12.5" and splits
            // into "12" and "5". Text in exponent form, which contains E, is not counted and
            // leaves decimalPlaces at 0.
            string[] parts = amount.ToString().Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2 && parts[1].Length > 0 && !parts[1].ToUpper().Contains("E"))
            {
                int lastIndex = parts[1].Length - 1;
                while (true)
                {
                    if (parts[1][lastIndex] == '0')
                    {
                        lastIndex--;
                        if (lastIndex < 0)
                            break;
                    }
                    else
                        break;
                }
                decimalPlaces = lastIndex + 1;
            }
            // For 0.125 the loop stops at '5' with lastIndex 2, so decimalPlaces is 3 and the edit
            // is refused.
            if (decimalPlaces>2)
            {
                MessageBoxHelper.ShowMessage("价格只支持修改两位小数");
                return value;
            }

            if (value.Variants != null && value.Variants.Count > 0)
            {
                foreach (var item in value.Variants)
                {
                    item.ComparePrice = processor.Process(item.ComparePrice, argument);                    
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
