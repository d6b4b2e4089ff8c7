using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.Entity;

namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// The captured products, shown for import: the collect box window.
    /// </summary>
    public class ShowProductList : CaptureProducts
    {
        public ShowProductList(OnlineShop currentShop, ImportProduct importProduct) : base(currentShop, importProduct)
        {
        }

        public ShowProductList(OnlineShop currentShop, ImportProductToShop importProduct) : base(currentShop, importProduct)
        {
        }
    }
}
