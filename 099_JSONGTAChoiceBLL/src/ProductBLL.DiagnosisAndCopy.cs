using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Choice.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BLL
{
    public partial class ProductBLL
    {
        /// <summary>
        /// Whether the shop's product layer was made already (its products are in memory).
        /// </summary>
        public static bool Exetit(OnlineShop shop)
        {
            lock (_instance)
            {
                return _instance.ContainsKey(shop.ShopId);
            }
        }

        /// <summary>
        /// Reads a published product again from the platform, keeps it over its local copy and
        /// gives the local copy.
        /// </summary>
        public ChoiceProductInfo DownloadProduct(long productId)
        {
            var product = _productAPI.GetProductInfo(productId);
            if (product == null)
            {
                return null;
            }
            SaveOrUpdateLocalProduct(product, true);
            return QureyLocalProductById(product.ProLocalId);
        }

        /// <summary>
        /// The product page's diagnoses of the chosen products: each runs the self-check, which
        /// marks the products whose pictures or required attributes fail.
        /// </summary>
        public void RetrieveProduct(ChoiceProductSimply[] products)
        {
            Retrieve(AliDiagnosisType.RetrieveProduct, products);
        }

        public void RetrieveProductImages(ChoiceProductSimply[] products)
        {
            Retrieve(AliDiagnosisType.RetrieveProductImages, products);
        }

        public void RetrieveProductAttribute(ChoiceProductSimply[] products)
        {
            Retrieve(AliDiagnosisType.RetrieveProductAttribute, products);
        }

        private void Retrieve(AliDiagnosisType type, ChoiceProductSimply[] products)
        {
            int dayToString = 0, havingGoodOrder = 0, sizeString = 0, maxSizeString = 0, countSkuWithSize = 0, numberWithMaxSize = 0;
            foreach (var item in products ?? new ChoiceProductSimply[0])
            {
                var product = _productDAL.GetOneProduct(item.ProLocalId, MarkBLL.Instance.Items.ToArray());
                if (product != null)
                {
                    retrieveProduct(type, ref dayToString, ref havingGoodOrder, ref sizeString, ref maxSizeString, ref countSkuWithSize, ref numberWithMaxSize, product);
                }
            }
        }

        /// <summary>
        /// Copies the chosen products into other Choice shops as new local products there (their
        /// online ids cleared, state collected).
        /// </summary>
        public void SaveProductToOtherShop(IEnumerable<OnlineShop> shops, ChoiceProductSimply[] products)
        {
            foreach (var shop in shops)
            {
                foreach (var item in products ?? new ChoiceProductSimply[0])
                {
                    var product = _productDAL.GetOneProduct(item.ProLocalId, MarkBLL.Instance.Items.ToArray());
                    if (product == null)
                    {
                        continue;
                    }
                    product.ProLocalId = 0;
                    product.ProductId = null;
                    product.ProductIdentity = null;
                    product.ShopId = shop.ShopId;
                    product.LocalState = ChoiceLocalState.Collection;
                    SaveProduct(product, shop);
                }
            }
        }
    }
}
