using System.Collections.Generic;
using System.Linq;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.ViewModel
{
    /// <summary>
    /// Importing several captured products at once: the basic information and the attribute and
    /// specification choices are made once, on the first product, and Save converts every captured
    /// product with them into the draft box.
    /// </summary>
    public class BatchImportSelectTemplateViewMode : CollectASingleViewModel
    {
        public readonly CaptureProduct[] captureProducts;

        public BatchImportSelectTemplateViewMode(CaptureProduct[] capturePros, OnlineShop[] toShops)
            : base(capturePros.First(), toShops)
        {
            captureProducts = capturePros;
        }

        /// <summary>True when the conversion left no product to match, so the import ends there.</summary>
        public bool ConversionDate { get; private set; }

        /// <summary>Applies the chosen basic information to the first captured product.</summary>
        public void ConvertProduct()
        {
            ShopeeProductConvert.Images = GetImageImage(MainImages.Select(m => m.ImageUri).ToArray()).ToArray();
            MainImageOperation();
            ConversionDate = ShopeeProductConvert == null;
        }

        /// <summary>From the attribute step to the specification step.</summary>
        public void NextStep()
        {
            execute();
        }

        /// <summary>
        /// Saves the first product as matched, then each other captured product converted with the
        /// same basic information, attribute choices and specifications chosen by name.
        /// </summary>
        public new void Save()
        {
            var names1 = GatherShopeeVariationAttrss?.SelectItem1?.Select(o => o.Name).ToList() ?? new List<string>();
            var names2 = GatherShopeeVariationAttrss?.SelectItem2?.Select(o => o.Name).ToList() ?? new List<string>();
            base.Save();
            foreach (var capture in captureProducts.Skip(1))
            {
                OldProduct = capture;
                ShopeeProductConvert = ConvertData(capture);
                ShopeeProductConvert.Images = GetImageImage(capture.ProductImg).ToArray();
                MainImageOperation();
                execute();
                GatherShopeeVariationAttrss.SelectItem1 = GatherShopeeVariationAttrss.ShopeeVariationAttr?.Where(o => names1.Contains(o.Name)).ToArray();
                GatherShopeeVariationAttrss.SelectItem2 = GatherShopeeVariationAttrss.ShopeeVariationAttr?.Where(o => names2.Contains(o.Name)).ToArray();
                base.Save();
            }
        }
    }
}
