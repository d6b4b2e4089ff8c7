/*
 * A dialog that enables a new logistics channel or edits an existing one, with an
 * AddChannelViewModel that every handler shares. The constructor builds the model, subscribes to
 * its SelectLevelChange event and applies the company, and setLogistics chooses between the
 * Better-specific settings panel and the general one. Submit runs validation groups in a fixed
 * order and stops at the first group that reports errors. After that it saves on a background call
 * through ThreadProxy and sets IsWaiting, which OnClosing checks to keep the window open. Change
 * lets the user pick another company and resets the address list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Garnevex.Logistics.Sdk.Enums;
using JSON.GTA.LogisticsNew.ViewModel;
using System.Collections.ObjectModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// AddLogisticsChannel.xaml 的交互逻辑
    /// </summary>
    public partial class AddLogisticsChannel : BaseWindow
    {
        /// <summary>
        /// Created in the constructor. Its IsWaiting flag is raised for the duration of a save and
        /// blocks closing.
        /// </summary>
        private AddChannelViewModel _viewModel;

        public AddLogisticsChannel(JSON.GTA.LogisticsNew.Model.LogisticsCompany logistics, API.Contract.Entity.LogisticsManager info = null)
        {
            InitializeComponent();
            // A non-null info means an existing channel is being edited, so the company cannot be
            // switched: the navigation list and the change button are hidden.
            if (info != null)
            {
                this.navList.Visibility = System.Windows.Visibility.Hidden;
                this.btnChaneg.Visibility = System.Windows.Visibility.Hidden;
                this.Title = "编辑物流渠道";
            }
            else
            {
                this.Title = "启用物流渠道";
            }
            // The model must exist before setLogistics runs, because setLogistics writes
            // SelectCompany onto it.
            this.DataContext = _viewModel = new AddChannelViewModel(info);
            _viewModel.SelectLevelChange += _viewModel_SelectLevelChange;
            this.setLogistics(logistics.CompanyEnum);
        }

        /// <summary>
        /// Handles the model's SelectLevelChange event: this window closes first, and only then
        /// does a modal SelectLogisticsCompany open with false.
        /// </summary>
        void _viewModel_SelectLevelChange(object sender, EventArgs e)
        {
            this.Close();
            new SelectLogisticsCompany(false).ShowDialog();
        }

        private void setLogistics(LogisticsCompanyEnum logistics)
        {
            // Better shows smtSetting and hides otherSetting; any other company does the reverse.
            // Hidden keeps the layout space of the panel that is not shown.
            _viewModel.SelectCompany = logistics;
            // 判断切换点击的物流公司
            if (logistics == LogisticsCompanyEnum.Better)
            {
                smtSetting.Visibility = System.Windows.Visibility.Visible;
                otherSetting.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                smtSetting.Visibility = System.Windows.Visibility.Hidden;
                otherSetting.Visibility = System.Windows.Visibility.Visible;
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // While IsWaiting is true a background save is still running, so the close is
            // cancelled and a message is shown.
            if (_viewModel.IsWaiting)
            {
                MessageBoxHelper.ShowMessage("正在执行操作中，不允许关闭，请稍后...");
                e.Cancel = true;
            }
            else
            {
                base.OnClosing(e);
            }
        }

        private void Sumit_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in this order: the model-level Error, the channel mappings, print config,
            // submit config, address data, then insurance. Each group's non-blank errors are
            // joined with newlines, and the first group with any error is shown and ends the
            // submit.
            var error = _viewModel.Error;
            if (!string.IsNullOrWhiteSpace(error))
            {
                MessageBoxHelper.ShowMessage(error);
                return;
            }
            // Mapping errors are checked only when mappings exist and the company is not Better.
            if (_viewModel.LogisticsMappings != null && _viewModel.LogisticsMappings.Any() && _viewModel.SelectCompany != LogisticsCompanyEnum.Better)
            {
                var mappingErrors = string.Join(Environment.NewLine, _viewModel.LogisticsMappings.Where(s => !string.IsNullOrWhiteSpace(s.Error)).Select(s => s.Error));
                if (!string.IsNullOrWhiteSpace(mappingErrors))
                {
                    MessageBoxHelper.ShowMessage(mappingErrors);
                    return;
                }
            }
            if (_viewModel.CompanyInfo.PrintConfig != null && _viewModel.CompanyInfo.PrintConfig.Any())
            {
                var printErrors = string.Join(Environment.NewLine, _viewModel.CompanyInfo.PrintConfig.Where(s => !string.IsNullOrWhiteSpace(s.Error)).Select(s => s.Error));
                if (!string.IsNullOrWhiteSpace(printErrors))
                {
                    MessageBoxHelper.ShowMessage(printErrors);
                    return;
                }
            }
            if (_viewModel.CompanyInfo.SubmitConfig != null && _viewModel.CompanyInfo.SubmitConfig.Any())
            {
                var submitErrors = string.Empty;

                // For Better, errors on the codes undeliverableDecision and
                // CustomUndeliverablePrice are ignored. For other companies, every non-blank
                // submit-config error is reported.
                if (this._viewModel.SelectCompany == LogisticsCompanyEnum.Better)
                {
                    //因为better使用两个字段下单
                    submitErrors = string.Join(Environment.NewLine, _viewModel.CompanyInfo.SubmitConfig.Where(s => s.Code != "undeliverableDecision" && s.Code != "CustomUndeliverablePrice" && !string.IsNullOrWhiteSpace(s.Error)).Select(s => s.Error));
                }
                else
                {
                    submitErrors = string.Join(Environment.NewLine, _viewModel.CompanyInfo.SubmitConfig.Where(s =>  !string.IsNullOrWhiteSpace(s.Error)).Select(s => s.Error));
                }

                if (!string.IsNullOrWhiteSpace(submitErrors))
                {
                    MessageBoxHelper.ShowMessage(submitErrors);
                    return;
                }
            }

            if (_viewModel.AddressDatas != null && _viewModel.AddressDatas.Any())
            {
                var addressErrors = string.Join(Environment.NewLine, _viewModel.AddressDatas.Where(s => !string.IsNullOrWhiteSpace(s.Error)).Select(s => s.Error));
                if (!string.IsNullOrWhiteSpace(addressErrors))
                {
                    MessageBoxHelper.ShowMessage(addressErrors);
                    return;
                }
            }

            // With the null-conditional, a null Insure counts as having no error.
            if (!string.IsNullOrWhiteSpace(_viewModel.Insure?.Error))
            {
                MessageBoxHelper.ShowMessage(_viewModel.Insure.Error);
                return;
            }

            // A custom insurance with min price, max price and limit all empty is turned back into
            // a non-custom one before saving. For example, IsCustom true with all three null is
            // saved with IsCustom false.
            if (_viewModel.Insure!=null&&_viewModel.Insure.IsCustom)
            {
                if (!_viewModel.Insure.MinRiskPrice.HasValue&&
                    !_viewModel.Insure.MaxRiskPrice.HasValue&&
                    !_viewModel.Insure.Insurancelimit.HasValue)
                {
                    _viewModel.Insure.IsCustom = false;
                }
            }

            // IsWaiting is raised before the background save starts. The result callback clears it
            // whatever the outcome, which allows closing again.
            _viewModel.IsWaiting = true;
            _viewModel.WaitMessage = "正在保存数据，请稍后...";
            ThreadProxy.Execute(() => _viewModel.Save(), result => {
                _viewModel.IsWaiting = false;
                _viewModel.WaitMessage = string.Empty;

                if (result.HasError)
                {
                    // When the error text contains 重复, the name field gets a duplicate-name error
                    // and a change notification. A channel with the same custom name is then
                    // looked up, and if it exists but is disabled an extra dialog is shown. The
                    // general message below is still shown afterwards.
                    if (result.Error.Message.Contains("重复"))
                    {
                        _viewModel.NameError = "自定义渠道名称重复";
                        _viewModel.OnSetPropertyChanged();
                        var model = _viewModel.LogisticsBLL.LogisticsDatas.FirstOrDefaultForThread(s => s.Name == _viewModel.CustomName);
                        if (model!=null)
                        {
                            if (!model.IsEnable)
                            {
                                MessageBoxHelper.Confirm("自定义渠道名称重复！");
                            }
                        }
                    }
                    // Only the text before the first CRLF of the error message is displayed.
                    MessageBoxHelper.ShowMessage(result.Error.Message.SplitExt("\r\n")[0]);
                    return;
                }

                // Result is cast to bool. Only true sets DialogResult and closes the window as a
                // success; false leaves it open.
                if ((bool)result.Result)
                {
                    this.DialogResult = true;
                }
            }, null);
        }

        private void Cannel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog as cancelled, but OnClosing still refuses
            // while a save is running.
            this.DialogResult = false;
        }

        private void Change_Click(object sender, RoutedEventArgs e)
        {
            // The address list is cleared and the new company applied only when the selection
            // dialog returns true.
            var v = new SelectLogisticsCompany(true);
            if (v.ShowDialog() == true)
            {
                _viewModel.AddressDatas = new ObservableCollection<AddressInfo>();
                this.setLogistics(v.SelectCompany.CompanyEnum);
            }
        }
    }
}
