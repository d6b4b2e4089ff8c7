/*
 * Window listing the 1688 members authorised for capturing, with actions to add, refresh and
 * delete. Each action passes a CaptureBLL call to ThreadProxy.Execute and handles the outcome in a
 * callback, showing the error message when the result has one. Adding only opens the authorisation
 * link; the list is not reloaded until Refresh is used.
 */
using System.Windows;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// The 1688 members the account authorised for capturing: lists them, opens the authorisation page for a
    /// new one, deletes one.
    /// </summary>
    public partial class AlibabaShopManager : BaseWindow
    {
        /// <summary>
        /// One CaptureBLL per window, so its collect client and token are fetched on first use and
        /// reused by every action.
        /// </summary>
        private readonly CaptureBLL _captureBLL = CaptureBLL.CreateInstance(AppContext.CurrentShop);

        public AlibabaShopManager()
        {
            InitializeComponent();
            // Members load once the window has loaded, not in the constructor.
            Loaded += (s, e) => LoadMembers();
        }

        private void LoadMembers()
        {
            ThreadProxy.Execute(_captureBLL.GetAlibabaMembers, result =>
            {
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                else
                    memberList.ItemsSource = result.Result as AlibabaMember[];
            });
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            ThreadProxy.Execute(_captureBLL.GetAuthorizationUrl, result =>
            {
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                else
                    WebUtility.OpenUrl(result.Result as string);
            });
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            LoadMembers();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no member is selected.
            if (!(memberList.SelectedItem is AlibabaMember member))
                return;
            ThreadProxy.Execute(() => _captureBLL.DeleteAliMember(member.AliId), result =>
            {
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                // The list reloads even after a failed delete, so it shows the server's current
                // members.
                LoadMembers();
            });
        }
    }
}
