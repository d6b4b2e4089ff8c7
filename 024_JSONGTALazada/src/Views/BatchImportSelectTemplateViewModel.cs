using System.Collections.Generic;
using System.Linq;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// Publishing several captured products at once: the basic information (template, category, brand)
    /// is chosen once, on the first product, and each product then goes through the single publish's
    /// steps with it (Products); BatchMatchProAttr saves them to the draft box.
    /// </summary>
    public class BatchImportSelectTemplateViewModel : CollectASingleViewModel
    {
        private readonly CaptureProduct[] _captureProducts;

        public BatchImportSelectTemplateViewModel(CaptureProduct[] capturePros, OnlineShop[] toShops)
            : base(toShops, capturePros.First())
        {
            _captureProducts = capturePros;
        }

        /// <summary>Each captured product converted with the chosen basic information.</summary>
        public List<CollectASingleViewModel> Products { get; private set; } = new List<CollectASingleViewModel>();

        /// <summary>
        /// Converts every captured product: basic information, system attributes with their kept
        /// mappings, SKU attributes with their kept matches.
        /// </summary>
        public void ConvertProduct()
        {
            var products = new List<CollectASingleViewModel>();
            foreach (var capture in _captureProducts)
            {
                var product = new CollectASingleViewModel(OnlineShops, capture) { Template = Template };
                product.FirstConvrt();
                product.SecondData();
                product.ThirdConvrt();
                product.ThirdNext();
                product.FourthConvrt();
                products.Add(product);
            }
            Products = products;
        }
    }
}
