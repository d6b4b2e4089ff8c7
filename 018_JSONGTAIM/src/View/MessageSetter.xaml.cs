/*
 * Manages message templates for one shop type, filtered by site. The window binds to the shared
 * MessageSetterBLL.MsgSetterBLL instance and lists the distinct sites of the matching shops in a
 * combo box. The chosen site both filters the template list and becomes the site of a new
 * template. Edit reuses the AddMessageTemp dialog with an existing template. Delete confirms
 * first, runs DeleteTemp through ThreadProxy and refreshes the list when the call reports true.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.IM.BLL;
using JSON.GTA.IM.Model;
using JSON.GTA.Utilities;
using MessageTemp = JSON.GTA.IM.Model.MessageTemp;

namespace JSON.GTA.IM.View
{
    /// <summary>
    /// MessageSetter.xaml 的解釋
    /// </summary>
    public partial class MessageSetter : BaseWindow
    {
        private MessageSetterBLL _setterBLL;
        /// <summary>
        /// Site read by listView_Filter; the selection handler updates it before refreshing the
        /// list.
        /// </summary>
        private string selectSite;

        public MessageSetter()
        {
            InitializeComponent();
            DataContext = _setterBLL = MessageSetterBLL.MsgSetterBLL;
            // The sites offered are those of the Lazada shops already added to the chat centre.
            lazadaSite.ItemsSource = ShopBLL.CreateInstance().ShopInfos?.Where(s => s.ShopPlatform == ShopType.Lazada).Select(s => s.ShopSite).Distinct().ToList();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // The null-conditional covers the case where nothing is selected, and the check below
            // refuses to add until a site is chosen.
            var site = lazadaSite.SelectedItem?.ToString();
            if (string.IsNullOrWhiteSpace(site))
            {
                MessageBoxHelper.ShowMessage("请选择一个站点！");
                return;
            }
            // Null is passed where Edit_Click passes an existing template.
            new AddMessageTemp(null, ShopType.Lazada, site).ShowDialog();
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            // The clicked link's Tag carries the template row; its own ShopType and Site are
            // passed on, not the current combo selection.
            MessageTemp template = (sender as Hyperlink).Tag as MessageTemp;
            new AddMessageTemp(template, template.ShopType, template.Site).ShowDialog();
        }

        private void Del_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            MessageTemp temp = link.Tag as MessageTemp;
            if (MessageBoxHelper.ConfirmYesNo("确定删除模板！"))
            {
                _setterBLL.IsWait = true;
                ThreadProxy.Execute(() =>
                {
                    return _setterBLL.DeleteTemp(temp);
                }, result =>
                {
                    _setterBLL.IsWait = false;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                        return;
                    }

                    // Comparing as bool? accepts only a boxed true; false or a non-bool result
                    // leaves the list unrefreshed and shows no message.
                    if (result.Result as bool? == true)
                    {
                        MessageBoxHelper.ShowMessage("删除成功！");
                        this.listView.Refresh();
                    }
                });
            }
        }

        private void lazadaSite_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            selectSite = lazadaSite.SelectedItem?.ToString();
            listView.Refresh();
        }

        private void listView_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            MessageTemp item = e.Item as MessageTemp;
            // With no site chosen, every template is shown.
            if (string.IsNullOrWhiteSpace(selectSite)) //如果未选择站点，直接跳出，
            {
                e.Accepted = true;
                return;
            }

            // Sites must match by exact, case-sensitive string equality.
            if (item.Site == selectSite) //如果站点与所选站点一致，则此项满足筛选条件
            {
                e.Accepted = true;
                return;
            }

            e.Accepted = false;//筛选掉与筛选条件不符合的项
        }
    }
}
