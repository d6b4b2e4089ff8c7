/*
 * Fills in the Sku of every variation of a product from a text template read from
 * MerchantCodeTemplate.txt in the current shop's DB folder. Process swaps the placeholders for the
 * variation values and the main product Sku. It replaces each "[n,m]" token with a running counter
 * that starts at n and is zero-padded to m digits. GrowId parses that first token once per Process
 * call, so numbering restarts for every product and counts up across its variations.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;

using JSON.GTA.Shopee.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopee.BLL;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    class AutomaticallyProcessor : ProcessorBase<ShopeeProduct, string>
    {
        public override string DataTemplateKey
        {
            get
            {
                return "AutomaticallyGenerate";
            }
        }

        public override string Title
        {
            get { return "自动生成"; }
        }

        protected override string GetArgumentDefault()
        {
            // A missing template file gives a null argument, and Process then returns the product
            // untouched.
            if (File.Exists(AppContext.CurrentShop.GetShopDBPath(true) + "MerchantCodeTemplate.txt"))
            {
                return File.ReadAllText(AppContext.CurrentShop.GetShopDBPath(true) + "MerchantCodeTemplate.txt");
            }
            else
            {
                return null;
            }            
        }

        protected override ShopeeProduct Process(ShopeeProduct value, string argument)
        {
            // A blank or whitespace template leaves every variation Sku as it was.
            if (string.IsNullOrWhiteSpace(argument))
            {
                return value;
            }
            int _start;
            string _format;
            GrowId(argument, out _start,out _format);

            foreach (ShopeeVariation s in value.Variations)
            {
                var sku = argument;
                sku = sku.Replace("[规格一]",s.VariationValue1);
                sku = sku.Replace("[规格二]", s.VariationValue2);
                sku = sku.Replace("[主商品规格货号]", value.Sku);
                // The counter is incremented first and then used minus one, so the first variation
                // gets the start value itself. For the template "[主商品规格货号]-[1,3]" with main Sku
                // "A", the first two variations get "A-001" and "A-002".
                _start = _start + 1;
                // Regex.Replace changes every "[n,m]" token in the template to the same counter
                // value, although only the first token's numbers were parsed.
                sku = Regex.Replace(sku, @"\[\d+,\d+\]", string.Format("{0:" + _format + "}", _start-1));
                // Any remaining bracketed token that contains no '-' is deleted, and all spaces
                // are then stripped from the result before it becomes the variation Sku.
                s.Sku = Regex.Replace(sku, @"\[[^\]-]+\]", "").Replace(" ", "");
            }

            return value;
        }
        private void GrowId(string sku,out int start,out string format)
        {
            // With no "[n,m]" token in the template, start and length stay 0 and format stays "0",
            // so the counter begins at 0 without padding.
            start = 0;
            int length = 0;
            Match _match = Regex.Match(sku, @"\[\d+,\d+\]");
            if (_match != null)
            {
                MatchCollection ms = Regex.Matches(_match.ToString(), @"\d+");
                // Exactly two numbers are read from the first token: the start value and the digit
                // width.
                if (ms != null && ms.Count == 2)
                {
                    int.TryParse(ms[0].ToString(), out start);
                    int.TryParse(ms[1].ToString(), out length);
                }
            }

            format = "0";
            // Builds a string of zeros of the requested length. A length of 3 gives "000", so 7 is
            // formatted as "007". A length of 0 or 1 leaves the single "0".
            for(int i = 1; i < length; i++)
            {
                format = string.Format( format + "{0}", "0");
            }
        }
    }
}
