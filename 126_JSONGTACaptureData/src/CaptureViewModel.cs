using System;
using System.Linq;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.Entity;

namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// The capture windows' state: the shop the products go to, the part's import delegate, the links to
    /// capture (one a line) and whether they are imported directly.
    /// </summary>
    public class CaptureViewModel
    {
        public CaptureViewModel(OnlineShop currentShop, ImportProduct importProduct)
        {
            CurrentShop = currentShop;
            ImportProduct = importProduct;
        }

        public CaptureViewModel(OnlineShop currentShop, ImportProductToShop importProduct)
            : this(currentShop, (products, isDirectly, shop, detailTemplates) => importProduct(products, shop, detailTemplates))
        {
        }

        public OnlineShop CurrentShop { get; }

        public ImportProduct ImportProduct { get; }

        public CallBackDetailTemplates DetailTemplates { get; set; } = (isAdd, templates, template) => new Templates(isAdd, templates, template).ShowDialog();

        public string Urls { get; set; }

        public bool IsDirectly { get; set; }

        public string[] UrlList
        {
            get { return (Urls ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(u => u.Trim()).Where(u => u.Length > 0).Distinct().ToArray(); }
        }

        /// <summary>
        /// Captures every link and hands the products to the part; an error stops the capture and is thrown.
        /// </summary>
        public bool? Capture()
        {
            if (UrlList.Length == 0)
                throw new Exception("请输入采集的链接");
            return CaptureBLL.CreateInstance(CurrentShop).CaptureAndImport(UrlList, IsDirectly, ImportProduct, DetailTemplates);
        }
    }
}
