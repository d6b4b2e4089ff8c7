/*
 * Drops the last main picture of a product by rebuilding its image list without the final address.
 * It takes no argument and uses the NullDataTemplate key.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class DeleteEndIndexProcessor : ProcessorBase<ChoiceProductInfo, string>
    {
        OnlineShop currentShop;
        public DeleteEndIndexProcessor(OnlineShop currentShop)
        {
            this.currentShop = currentShop;
        }

        public override string Title
        {
            get
            {
                return "删除最后一张主图";
            }
        }

        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }

        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        protected override ChoiceProductInfo Process(ChoiceProductInfo product, string argument)
        {
            var imgs = product.Images != null ? product.Images.Select(i => i.ImageUri).ToArray() : null;
            // A product whose Images is null gives null here. Only a list that passes the check is
            // rebuilt; otherwise the product comes back unchanged.
            if (imgs.IsEmptyAndGreaterThanZero())
            {
                var imgsUrl = new List<string>();
                imgsUrl.AddRange(imgs.ToArray());
                // Example: addresses a, b, c become a, b. AliProductImage.Create then builds fresh
                // image entries from those addresses alone, so nothing beyond ImageUri is carried
                // over from the old entries.
                imgsUrl.RemoveAt(imgsUrl.Count - 1);
                product.Images = Ali.Entity.AliProductImage.Create(imgsUrl);
            }

            return product;
        }
    }
}
