/*
 * Downloads a list of shop-site names from a remote text file on a background thread and shows
 * them in a multi-select list box. Save copies the selected names into ShopTypes and closes with
 * DialogResult true, Cancel closes with false, and a check box selects or clears every item.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace JSON.GTA.Lazada
{
    /// <summary>
    /// LazadaAuthorize.xaml 的交互逻辑
    /// </summary>
    public partial class LazadaAuthorize : BaseWindow
    {
        /// <summary>
        /// Set only by Save_Click, so read it only after the dialog returns true.
        /// </summary>
        public string[] ShopTypes;
        public LazadaAuthorize()
        {
            InitializeComponent();
            IsShowProgressBar = true;
            ThreadProxy.Execute<string[]>(() =>
            {
                return Loade();
            }, (result) =>
            {
                // Hidden before the error check so the progress bar also clears when the download
                // fails.
                IsShowProgressBar = false;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                _listBox.ItemsSource = result.Result as string[];
            }, null);
        }
        private string[] Loade()
        {
            using (var _webClient = new System.Net.WebClient())
            {
                // Each CRLF-separated line of the downloaded text becomes one list item.
                return _webClient.DownloadString(string.Format("{0}Data/LazadaShopType.txt", WebUtility.GetOpenUri())).SplitExt("\r\n");
            }
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, the message is shown and the dialog stays open.
            if (_listBox.SelectedItems.Count > 0)
            {
                this.ShopTypes= _listBox.SelectedItems.OfType<string>().ToArray();
                this.DialogResult = true;
            }
            else
                MessageBoxHelper.ShowMessage("请选择授权的站点");
        }

        private void all_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate (null) state falls through to
            // UnselectAll.
            if ((sender as CheckBox).IsChecked == true)
            {
                _listBox.SelectAll();
            }
            else
                _listBox.UnselectAll();
        }
    }
}
