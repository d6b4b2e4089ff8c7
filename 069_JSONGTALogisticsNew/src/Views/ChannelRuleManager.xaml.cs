/*
 * Lists the channel rules for one shop type, with the shared OrderLogisticsRuleBLL as the binding
 * source for the rules and the wait state. Rules can be reordered either by a rule's ActionEvent
 * or by dragging one rule's image onto another. Either way, priorities are renumbered from 1 in
 * the new order and written back on a background thread, and the callback attaches ColumnConvert
 * again and reports errors. Editing loads the rule by id before opening the ChannelRule dialog.
 * Delete and enable/disable also go through ThreadProxy, and the channel-filter checkbox is stored
 * as a setting.
 */
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.Entity.LogisticsRule;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using JSON.GTA.Utilities;
using JSON.GTA.API.Contract;
using JSON.GTA.LogisticsNew.Model;
using Image = System.Windows.Controls.Image;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// ChannelRuleManager.xaml 的交互逻辑
    /// </summary>
    public partial class ChannelRuleManager : BaseWindow
    {
        private OrderLogisticsRuleBLL _quickBLL;

        ShopType ShopType { get; set; }

        public ChannelRuleManager(ShopType shopType)
        {
            InitializeComponent();
            ShopType = shopType;
            // The BLL is the DataContext, so the list binds to its ChannelRules, IsWaiting and
            // WaitMessage.
            DataContext = _quickBLL = OrderLogisticsRuleBLL.CreateInstances();
            foreach (var item in _quickBLL.ChannelRules)
            {
                item.ActionEvent += ColumnConvert;
            }

            // The checkbox takes the stored setting only when one exists; otherwise it keeps its
            // XAML default.
            var setf = SettingBLL.CreateInstance().GetSetting(SettingKeys.ChannelRuleFilterChannel);
            if (!string.IsNullOrWhiteSpace(setf))
            {
                chkFilterChannel.IsChecked = setf.ToBoolean();
            }
        }
        /// <summary>
        /// Set while priorities are being rewritten, so ColumnConvert returns at once if entered
        /// again; it is cleared once ThreadProxy.Execute returns.
        /// </summary>
        public bool isColumnConvert = false;
        void ColumnConvert(object sender, EventArgs e)
        {
            if (!isColumnConvert)
            {
                isColumnConvert = true;
                // Sorts by the current priority and renumbers from 1, so priorities 3, 7, 10
                // become 1, 2, 3 in the same order.
                var datas = _quickBLL.ChannelRules.ToList().OrderBy(o => o.Priority).ToList();
                int i = 1;
                foreach (var item in datas)
                {
                    item.Priority = i;
                    i++;
                }

                // The renumbered list becomes a new collection that the list binds to, and that
                // collection is what gets sent for saving.
                _quickBLL.ChannelRules = new System.Collections.ObjectModel.ObservableCollection<LogistucsChannelRuleModel>(datas);
                base.IsShowProgressBar = true;

                ThreadProxy.Execute(_quickBLL.UpdateLogistucsChannelRulePriority, _quickBLL.ChannelRules, CallbackMethod);
                isColumnConvert = false;
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            new ChannelRule(ShopType).ShowDialog();
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            _quickBLL.Refresh();
        }

        private void Update_Click(object sender, RoutedEventArgs e)
        {
            _quickBLL.IsWaiting = true;
            var entity = (sender as Hyperlink).Tag as LogistucsChannelRuleModel;
            // The rule is fetched again by id, and the dialog edits the loaded model rather than
            // the list row.
            ThreadProxy.Execute(_quickBLL.GetChannelRuleById, entity.SeqId, UpdateCallBack);
        }

        private void UpdateCallBack(ThreadProxyCallbackResult result)
        {
            _quickBLL.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                // A null result opens nothing.
                if (result.Result != null)
                {
                    var model = result.Result as LogistucsChannelRuleModel;
                    new ChannelRule(ShopType, model).ShowDialog();
                }
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            var entity = (sender as Hyperlink).Tag as LogistucsChannelRuleModel;
            if (MessageBoxHelper.ConfirmYesNo("确定删除(" + entity.Name + ")?"))
            {
                _quickBLL.IsWaiting = true;
                _quickBLL.WaitMessage = "正在删除数据，请稍后...";
                ThreadProxy.Execute(_quickBLL.DeleteChannelRule, entity.SeqId, DefaultCallBack);
            }
        }

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _quickBLL.IsWaiting = false;
            _quickBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                // Only a boolean true result is reported as done.
                if (result.Result is Boolean && ((Boolean?)result.Result) == true)
                {
                    MessageBoxHelper.ShowMessage("执行成功");
                }
            }
        }
        private void MultiFonctionListView_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            var model = e.Item as LogistucsChannelRuleModel;
            // Only rules whose filter has this window's shop type are listed.
            if (model.OrderFilter.ShopType == ShopType)
            {
                e.Accepted = true;
            }
            else
            {
                e.Accepted = false;
            }
        }

        private void Image_Drop(object sender, DragEventArgs e)
        {
            // The drag data is the rule object that Image_PreviewMouseLeftButtonDown put in it.
            LogistucsChannelRuleModel source = e.Data.GetData(typeof(LogistucsChannelRuleModel))
                as LogistucsChannelRuleModel;
            LogistucsChannelRuleModel target = null;
            if (sender is Image)
            {
                target = (sender as Image).DataContext as LogistucsChannelRuleModel;
            }
            else if (sender is Border)
            {
                target = (sender as Border).DataContext as LogistucsChannelRuleModel;
            }
            // Dropping a rule onto itself, or onto something with no rule behind it, changes
            // nothing.
            if (source != null && target != null && source != target)
            {
                isColumnConvert = true;
                // The BLL's in-memory overload reorders the collection, then priorities follow the
                // collection's new order from 1.
                _quickBLL.UpdateLogistucsChannelRulePriority(target, source, _quickBLL.ChannelRules);
                int i = 1;
                foreach (var item in _quickBLL.ChannelRules)
                {
                    item.Priority = i;
                    i++;
                }
                base.IsShowProgressBar = true;
                ThreadProxy.Execute(_quickBLL.UpdateLogistucsChannelRulePriority, _quickBLL.ChannelRules, CallbackMethod);
                isColumnConvert = false;
            }
        }

        private void Image_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed && sender is Image)
            {
                Image img = sender as Image;
                // The image's DataContext is its rule, which Image_Drop reads back from the drag
                // data.
                DragDrop.DoDragDrop(img, img.DataContext, DragDropEffects.Move);
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            LogistucsChannelRuleModel entity = (sender as Hyperlink).Tag as LogistucsChannelRuleModel;
            entity.IsUnfold = true;
        }

        public void SetEnableRule(bool isEnable, int id)
        {
            _quickBLL.SetEnableRule(isEnable, false, new int[] { id });
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            LogistucsChannelRuleModel entity = (sender as CheckBox).Tag as LogistucsChannelRuleModel;
            base.IsShowProgressBar = true;
            // Sends the rule's IsEnable value as it stands after the click.
            ThreadProxy.Execute(SetEnableRule, entity.IsEnable, entity.SeqId, CallbackMethod);
        }
        private void CallbackMethod(ThreadProxyCallbackResult result)
        {
            this.IsShowProgressBar = false;

            // ColumnConvert is attached to each rule in the current collection, which
            // ColumnConvert may have replaced with a new one.
            foreach (var item in _quickBLL.ChannelRules)
            {
                item.ActionEvent += ColumnConvert;
            }

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }

        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            var entity = (sender as Hyperlink).Tag as LogistucsChannelRuleModel;

            new ChannelRule(ShopType, copyRule: entity).ShowDialog();
        }

        private void FilterChannel_Click(object sender, RoutedEventArgs e)
        {
            if (this.chkFilterChannel.IsChecked == true)
            {
                // Turning the filter on needs confirmation, and declining unticks the box again.
                if (!MessageBoxHelper.ConfirmYesNo("提示", "根据速卖通后台物流信息自动过滤不匹配的物流渠道，数据较多，可能影响订单处理速度，是否启用？"))
                {
                    this.chkFilterChannel.IsChecked = false;
                }

            }
            // The final checkbox state is saved either way, as the text of a nullable bool.
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.ChannelRuleFilterChannel, this.chkFilterChannel.IsChecked.ToString());
        }
    }
}
