/*
 * Code-behind for a channel settings panel whose bindings all come from the AddChannelViewModel
 * set through the ViewModel dependency property, which also becomes the DataContext. Handlers open
 * modal dialogs for risk countries, freight formulas, print templates and carrier accounts. After
 * a label or stamp dialog returns true, the selected entries are looked up again by SeqId in the
 * business layer's lists. Deletes and the account-configuration load go through ThreadProxy, and
 * the load also drives the view model's waiting state. Two CollectionViewSource filters narrow the
 * channel list by a space-separated search and the packing list by print type. The choice of shown
 * freight formulas is kept as a list of names in a text file.
 */
using JSON.GTA.Entity.LogisticsRule;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using JSON.GTA.ControlLibrary;
using Garnevex.Logistics.Sdk.Enums;

using JSON.GTA.LogisticsNew.Views;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.API.Contract.Entity.Filter;
using JSON.GTA.LogisticsNew.Model.Print;
using JSON.GTA.Utilities;
using JSON.GTA.BasicLibrary;
using LogisticsBLL = JSON.GTA.LogisticsNew.BLL.LogisticsBLL;
using JSON.GTA.LogisticsNew.ViewModel;
using JSON.GTA.API.Contract;
using PrintTypeEnum = JSON.GTA.LogisticsNew.Model.Print.PrintTypeEnum;

namespace JSON.GTA.LogisticsNew.Control
{
    /// <summary>
    /// LogisticsSetting.xaml 的交互逻辑
    /// </summary>
    public partial class SmtLogisticsSetting : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the names of the freight formulas chosen for display, under the platform's Setting
        /// folder. HiddenLogistics reads it to preselect entries and rewrites it after the dialog.
        /// </summary>
        string _fileName = System.IO.Path.Combine(Path.Combine(JSON.GTA.Entity.OnlineShop.GetPlatformPath(ShopType.AliExpress), "Setting", "Freights.txt"));
        public SmtLogisticsSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only blank input is handled here. It sets MinRiskPrice to null on the InsureInfo held in
        /// the box's Tag, so emptying the box stores null instead of keeping the earlier value.
        /// </summary>
        private void TextBoxMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                (textBox.Tag as InsureInfo).MinRiskPrice = null;
            }
        }
        /// <summary>
        /// Same rule as the minimum box, applied to MaxRiskPrice.
        /// </summary>
        private void TextBoxMax_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                (textBox.Tag as InsureInfo).MaxRiskPrice = null;
            }
        }

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(JSON.GTA.LogisticsNew.ViewModel.AddChannelViewModel), typeof(SmtLogisticsSetting), new PropertyMetadata(null, new PropertyChangedCallback(onChange)));
        public ViewModel.AddChannelViewModel ViewModel
        {
            get { return (ViewModel.AddChannelViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }
        /// <summary>
        /// Forwards property changes to the instance, because the metadata callback must be static.
        /// </summary>
        static void onChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SmtLogisticsSetting).onViewModelChange(e.OldValue, e.NewValue);
        }

        void onViewModelChange(object oldValue, object newValue)
        {
            var newModel = newValue as ViewModel.AddChannelViewModel;
            // The view model is the control's data context, so the layout binds straight to it
            // whenever it is replaced.
            this.DataContext = newModel;
        }

        private void Hint_Click(object sender, RoutedEventArgs e)
        {
            WebUtility.OpenUrl(new Uri("https://sell.aliexpress.com/zh/__pc/wqYgLBsHTf.htm"));
        }

        /// <summary>
        /// Each risk button opens the country dialog modally for its own RiskType level.
        /// </summary>
        private void High_Click(object sender, RoutedEventArgs e)
        {
            var view = new RiskCountrys(RiskType.High);
            view.ShowDialog();
        }
        private void Middle_Click(object sender, RoutedEventArgs e)
        {
            var view = new RiskCountrys(RiskType.Middle);
            view.ShowDialog();
        }

        /// <summary>
        /// The check only runs when a box becomes checked. If exactly one of the high, low and
        /// middle risk flags then reads true, the user must confirm the notice before the check
        /// stands.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var ck = (CheckBox)sender;

            var list = new bool[] { ViewModel.Insure.IsHighRisk, ViewModel.Insure.IsLowRisk, ViewModel.Insure.IsMiddleRisk };
            if (ck.IsChecked == true)
            {
                // 判断是否选择了1个
                if (list.Where(s => s).Count() == 1)
                {
                    // The notice says that when orders ship together, the insured total is the
                    // highest single order amount. Declining it unchecks the box and leaves the
                    // handler.
                    if (!ControlLibrary.MessageBoxHelper.Confirm("提示", "订单合并发货时，订单包裹总投保金额取金额最高的一笔订单金额，请知悉！"))
                    {
                        ck.IsChecked = false;
                        return;
                    }
                }
            }
        }

        private void Low_Click(object sender, RoutedEventArgs e)
        {
            var view = new RiskCountrys(RiskType.Low);
            view.ShowDialog();
        }

        private void FreightManager_Click(object sender, RoutedEventArgs e)
        {
            var view = new FreightManager();
            view.ShowDialog();
        }
        private void FreightAdd_Click(object sender, RoutedEventArgs e)
        {
            CustomFreight viewModel = new CustomFreight();
            viewModel.ShowDialog();
        }
        string SearchValue { get; set; }
        /// <summary>
        /// SearchValue must be stored before the refresh, because Refresh reruns
        /// CbxLogisticsListCollectionViewSource_Filter, which reads it.
        /// </summary>
        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = (TextBox)sender;
            SearchValue = textBox.Text;
            (FindResource("LogisticsCollection") as CollectionViewSource)?.View?.Refresh();
        }
        /// <summary>
        /// A channel is kept only when Title2 contains every space-separated word, with
        /// case-sensitive matching. Searching "ab cd" keeps "ab-cd x" but drops "ab only". A blank
        /// search keeps every channel, and doubled spaces give empty words that every string
        /// contains.
        /// </summary>
        private void CbxLogisticsListCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            var res = (LogisticsChannel)e.Item;
            if (string.IsNullOrWhiteSpace(SearchValue))
            {
                e.Accepted = true;
                return;
            }
            e.Accepted = true;
            foreach (var item in SearchValue.Split(' '))
            {
                if (!res.Title2.Contains(item))
                {
                    e.Accepted = false;
                }
            }
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
        }
        private void AddPick_Click(object sender, RoutedEventArgs e)
        {
            if (new PrintLabelsEdit().ShowDialog() == true)
            {
                setOldLabel();
            }
        }
        private void EditLabel_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = (sender as System.Windows.Documents.Hyperlink).Tag as PrintTemplate;
            if (new PrintLabelsEdit(viewModel).ShowDialog() == true)
            {
                setOldLabel();
            }
        }
        private void DeleteLabel_Click(object sender, RoutedEventArgs e)
        {
            PrintTemplate printTemplate = (sender as System.Windows.Documents.Hyperlink).Tag as PrintTemplate;
            if (ControlLibrary.MessageBoxHelper.Confirm("确定删除配货面单(" + printTemplate.Name + ")?"))
            {
                // Deletion is keyed by SeqId and dispatched through ThreadProxy with no completion
                // callback.
                ThreadProxy.Execute(ViewModel.LogisticsBLL.DeleteLabels, printTemplate.SeqId);
            }
        }
        private void AddShippingPick_Click(object sender, RoutedEventArgs e)
        {
            if (new ShippingLabelEdit().ShowDialog() == true)
            {
                setOldLabel();
            }
        }
        private void EditShippingLabel_Click(object sender, RoutedEventArgs e)
        {
            var stamp = (sender as System.Windows.Documents.Hyperlink).Tag as PrintStamp;
            if (new ShippingLabelEdit(stamp).ShowDialog() == true)
            {
                setOldLabel();
            }
        }
        /// <summary>
        /// After an edit dialog succeeds, each non-null selection is looked up again by SeqId in
        /// PrintStamps or PrintLabels. The bound selection then refers to the entry now in that
        /// list rather than the instance held before the dialog.
        /// </summary>
        private void setOldLabel()
        {
            if (ViewModel != null)
            {
                if (ViewModel.SelectShippingLabel != null)
                {
                    ViewModel.SelectShippingLabel = ViewModel.LogisticsBLL.PrintStamps.FirstOrDefaultForThread(s => s.SeqId == ViewModel.SelectShippingLabel.SeqId);
                }
                if (ViewModel.SelectLabel != null)
                {
                    ViewModel.SelectLabel = ViewModel.LogisticsBLL.PrintLabels.FirstOrDefaultForThread(s => s.SeqId == ViewModel.SelectLabel.SeqId);
                }
            }
        }
        private void DeleteShippingLabel_Click(object sender, RoutedEventArgs e)
        {
            PrintStamp printStamp = (sender as System.Windows.Documents.Hyperlink).Tag as PrintStamp;
            if (ControlLibrary.MessageBoxHelper.Confirm("确定删除加打面单(" + printStamp.Name + ")?"))
            {
                // Same pattern as label deletion, keyed by the stamp's SeqId.
                ThreadProxy.Execute(ViewModel.LogisticsBLL.DeleteStamp, printStamp.SeqId);
            }
        }

        /// <summary>
        /// The packing selector shows picking templates plus any template flagged IsEmpty. Every
        /// other print type is filtered out.
        /// </summary>
        private void CbxPackingCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            var res = (PrintTemplate)e.Item;
            if (res.PrintType == PrintTypeEnum.Picking || res.IsEmpty)
            {
                e.Accepted = true;
                return;
            }
            e.Accepted = false;
        }

        private void AddAccount_Click(object sender, RoutedEventArgs e)
        {
            // The company is read before the background call, so the callback and the account
            // editor use the one chosen at click time even if the selection changes meanwhile.
            LogisticsCompanyEnum logisticsCompany = ViewModel.ForecastCompanys;
            ViewModel.IsWaiting = true;
            ViewModel.WaitMessage = "正在加载" + ViewModel.LogisticsBLL.ForecastCompanys[logisticsCompany] + "授权配置数据，请稍后...";
            // GetLogistics runs through ThreadProxy. The second lambda receives the result wrapper
            // and clears the waiting state before checking for an error, so the wait indicator
            // ends on both paths.
            ThreadProxy.Execute(() => BLL.LogisticsBLL.CreateInstance().GetLogistics(logisticsCompany), r =>
            {
                ViewModel.IsWaiting = false;
                ViewModel.WaitMessage = string.Empty;
                if (r.HasError)
                {
                    ControlLibrary.MessageBoxHelper.ShowMessage(r.Error.Message);
                    return;
                }
                // The result is cast to ChannelConfigInfo, whose authorization config and
                // logistics system seed the account editor. Accounts are reloaded only when that
                // editor returns true.
                var infoResult = r.Result as ChannelConfigInfo;
                if (new EditAccount(infoResult.AuthorizationConfig, infoResult.LogisticsSystem, logisticsCompany).ShowDialog() == true)
                {
                    ViewModel.RefreshAccounts();
                }
            });
        }

        /// <summary>
        /// The dialog gets every freight as the full list and a preselected subset. A non-null
        /// result is saved by name and becomes the shown collection.
        /// </summary>
        private void HiddenLogistics_Click(object sender, RoutedEventArgs e)
        {
            var showFreights = this.ViewModel.LogisticsBLL.Freights;
            if (showFreights != null)
            {
                var showList = AppUtility.ReadFileForTxt(_fileName);
                // If the file has saved names, only freights whose Name is among them start as
                // shown. If it has none, all freights start as shown.
                var list = showList?.Length > 0 ? showFreights.Where(m => showList.Contains(m.Name)).ToList() : showFreights.ToList();
                var res = JSON.GTA.ControlLibrary.ShowHideConfig.ShowDialog("显示或隐藏运费公式", showFreights, new ObservableCollection<LogisticsFreightModel>(list), Window.GetWindow(this), false);
                // When the dialog returns null, nothing is written and FreightsShow keeps its
                // items.
                if (res != null)
                {
                    AppUtility.SaveFileForTxt(_fileName, res.Select(m => m.Name).ToArray());
                    // FreightsShow is replaced with a new collection built from the result rather
                    // than edited in place.
                    this.ViewModel.LogisticsBLL.FreightsShow = new ObservableCollection<LogisticsFreightModel>(res);
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("没有数据!");
            }
        }
    }
}
