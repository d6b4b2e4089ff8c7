/*
 * Loads editable information from the file given by Helper.GetAddressFileName into the window's
 * view model when that file exists, and lets the user save it back as JSON; the save runs only
 * when the information reports no error, and otherwise the error text is shown.
 */
using JSON.GTA.ControlLibrary;
using static JSON.GTA.Logistics.ChinaPostalNew.ViewModels;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using System.IO;

namespace JSON.GTA.Logistics.ChinaPostalNew
{
	/// <summary>
    /// SharingInformation.xaml 的交互逻辑
	/// </summary>
    public partial class SharingInformation : BaseWindow
	{
		#region InnitializeComponent
        private  SharingInformationViewModels viewModels;

        public SharingInformation()
		{
            // The view model is set as DataContext before InitializeComponent, so the bindings
            // already see it, along with any loaded data.
            this.DataContext = this.viewModels = new SharingInformationViewModels();
            if (File.Exists(Helper.GetAddressFileName()))
            {
                var content = Helper.GetFileString(Helper.GetAddressFileName(), true);
                viewModels.Informations = JsonConvert.DeserializeObject<Information>(content);
            }
			this.InitializeComponent();
		}
		#endregion


        private void Build_Click(object sender, RoutedEventArgs e)
        {
            // Empty or whitespace-only Error text counts as valid input.
            if (string.IsNullOrWhiteSpace(viewModels.Informations.Error))
            {
                SerializeHelper.Serialize(viewModels.Informations, Helper.GetAddressFileName(), SerializeType.Json);
                // Setting DialogResult closes a window shown with ShowDialog, and the caller sees
                // true only after the file is written.
                this.DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("错误", viewModels.Informations.Error, false);
            }
        }
	}
}
