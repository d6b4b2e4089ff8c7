using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.Entity;

namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// Captures one link and hands the product to the platform part.
    /// </summary>
    public class CapturePerWindows : CaptureWindows
    {
        public CapturePerWindows(OnlineShop currentShop, ImportProduct importProduct) : this(new CaptureViewModel(currentShop, importProduct))
        {
        }

        public CapturePerWindows(OnlineShop currentShop, ImportProductToShop importProduct) : this(new CaptureViewModel(currentShop, importProduct))
        {
        }

        private CapturePerWindows(CaptureViewModel viewModel) : base(viewModel)
        {
            Title = "单条采集";
            Height = 180;
            txtUrlsTitle.Text = "产品链接：";
            txtUrls.AcceptsReturn = false;
        }
    }
}
