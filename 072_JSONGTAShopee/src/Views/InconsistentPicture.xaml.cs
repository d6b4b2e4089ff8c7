/*
 * Window with no logic beyond loading its XAML layout.
 */
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// 图片不一致
    /// </summary>
    public partial class InconsistentPicture: BaseWindow
    {
        public InconsistentPicture()
        {
            InitializeComponent();
        }
    }
}
