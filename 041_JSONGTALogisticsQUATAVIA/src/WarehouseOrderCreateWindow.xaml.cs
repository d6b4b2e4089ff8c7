/*
 * Turns a batch of shop orders into carrier shipment requests inside a modal window. The nested
 * view model wraps each LogisticsOrder2 in a QUATAVIAOrders row. Once the window has loaded, it
 * builds the channel list, hides the channels saved in a per-company file, and maps each order's
 * old shipping way onto a visible channel. Menu handlers copy one entered value onto every row.
 * Submit handlers check login and the sender address, confirm with the user, and then run the view
 * model's Submit through ThreadProxy. Submit builds one XML delivery request per order, looks up
 * city codes by postcode over HTTP, posts the request, and stores either the dispatch number or a
 * translated error on the row.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.QUATAVIA.Properties;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Xml;





namespace JSON.GTA.Logistics.QUATAVIA
{
    /// <summary>
    /// CreateOrder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// Set once in the constructor and also used as the DataContext, so the bindings and every
        /// handler below share the same Orders, Channels and Address.
        /// </summary>
        ViewModels _viewModels;

        /// <summary>
        /// The view model must exist before anything else runs, because its constructor subscribes
        /// to Loaded, and that event is what starts loading the channels.
        /// </summary>
        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            DataContext = _viewModels = new ViewModels(this, datas, type);
            this.Title = string.Format("提交给{0}", Helper.Company.GetDisplayName());
        }

        /// <summary>
        /// Returns true only when DialogResult ends up true, which happens once every row has been
        /// removed, either by hand or after a successful submit. Off the UI thread,
        /// Dispatcher.Invoke calls this same method again on the UI thread, where it takes the
        /// first branch.
        /// </summary>
        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
            {
                return new CreateOrder(datas, type).ShowDialog() == true;
            }

            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        #region 事件集

        // 统一设置
        private void OTypesStates_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's Tag carries the tariff type id. First throws if a row's TariffTypes
            // has no entry with that id, and rows earlier in the loop keep the value already
            // assigned to them.
            MenuItem me = (MenuItem)sender;
            string id = me.Tag.ToString();
            foreach (var item in _viewModels.Orders)
            {
                item.TariffType = item.TariffTypes.Where(p => p.Id == id).Select(s => s).First();
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            // Opens the login window, whose result Helper.ValidationLogin checks before any
            // submit.
            LoginWindow.ShowWindow();
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is reset unless the user confirms; each row's reset then runs in list order.
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                foreach (var item in _viewModels.Orders)
                {
                    item.reset();
                }
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            // A fixed array is handed to the background submit, so RemoveSubmit can later remove
            // rows from the observable collection without touching the array being iterated.
            QUATAVIAOrders[] models = _viewModels.Orders.ToArray();
            // The && chain short-circuits: without a valid login the address check never runs.
            // GetAddress may open the sender dialog, and the final confirmation is asked only
            // after both checks pass.
            if (Helper.ValidationLogin() && GetAddress() && MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
            {
                // Runs the array overload of Submit off the UI thread; DefaultCallback receives
                // its bool once every order has been tried.
                ThreadProxy.Execute(_viewModels.Submit, models, DefaultCallback);
            }
        }

        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // Each row's submit button carries its QUATAVIAOrders row in Tag.
            QUATAVIAOrders order = (QUATAVIAOrders)((Button)sender).Tag;
            #region 5.15
            if (Helper.ValidationLogin() && GetAddress() && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
            {
                // Uses the single-order overload, which only toggles IsWaiting around one submit
                // call.
                ThreadProxy.Execute<QUATAVIAOrders, bool>(_viewModels.Submit, order, DefaultCallback);
            }
            #endregion
        }

        /// <summary>
        /// Only a true result leads to the prompt for clearing submitted rows; false leaves the
        /// list unchanged so the row errors stay visible.
        /// </summary>
        void DefaultCallback(ThreadProxyCallbackResult result)
        {

            if ((bool)result.Result)
            {
                RemoveSubmit();
            }
        }

        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // ToArray takes a snapshot first, because removing items from Orders while
                // enumerating a Where over the same collection would throw.
                foreach (var item in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModels.Orders.Remove(item);
                }
                // An empty list means the work is done, so setting DialogResult closes the dialog
                // and makes the static ShowDialog return true.
                if (_viewModels.Orders.Count == 0)
                {
                    DialogResult = true;
                }
            }
        }

        private void WeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            double val = 0;
            // val is passed by ref so the dialog can write the entered number back into it; no row
            // changes unless the dialog returns true.
            if (InputDialog.ShowInputDialog(Properties.Resources.WeightSetAsTitle, ref val))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var o in item.ContainProduct)
                    {
                        // Weight is set per product line, and GetXmlDatas later adds these weights
                        // together into the package weight.
                        o.Weight = val;
                    }
                }
            }
        }

        private void SkuSetAs_Click(object sender, RoutedEventArgs e)
        {
            string val = string.Empty;
            if (InputDialog.ShowInputDialog("统一设置产品sku", ref val))
            {
                // ToList copies both collections only to reach List.ForEach; every product of
                // every order receives the same SKU text.
                _viewModels.Orders.ToList().ForEach(t => t.ContainProduct.ToList().ForEach(p => p.SkuCode = val));
            }
        }

        private void SkuProperties_Click(object sender, RoutedEventArgs e)
        {
            string val = string.Empty;
            if (InputDialog.ShowInputDialog("统一设置产品描述", ref val))
            {
                // The text set here is sent as each item's Comment, after URL-encoding, in
                // GetXmlDatas.
                _viewModels.Orders.ToList().ForEach(t => t.ContainProduct.ToList().ForEach(p => p.SkuProperties = val));
            }
        }


        /// <summary>
        /// Maps the menu Tag of an arithmetic operation to its localized title for the input
        /// prompt; an unknown tag gives null, which string.Format renders as empty text.
        /// </summary>
        private string Converter(string type)
        {
            switch (type)
            {
                case "Add":
                    return Properties.Resources.AddTitle;
                case "Subtract":
                    return Properties.Resources.SubtractTitle;
                case "Multiply":
                    return Properties.Resources.MultiplyTitle;
                case "Divide":
                    return Properties.Resources.DivideTitle;
                case "Replace":
                    return Properties.Resources.ReplaceTitle;
            }
            return null;
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Reads the Tag from e.OriginalSource, the item that was actually clicked, which can
            // differ from sender when the handler is attached to a parent MenuItem.
            string type = ((MenuItem)e.OriginalSource).Tag as string;
            int val = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)), ref val))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var o in item.ContainProduct)
                    {
                        // Example: count 3 with Subtract and 5 gives -2, which the next line
                        // raises to 1, so a product count is never set below 1.
                        int count = Calc(o.Count, val, type);
                        o.Count = count > 1 ? count : 1;
                    }
                }
            }
        }

        /// <summary>
        /// Integer arithmetic for the bulk piece count. Divide truncates, so 7 divided by 2 gives
        /// 3. Dividing by zero throws DivideByZeroException, which the catch turns into the
        /// unchanged source. Any unrecognised type also returns source.
        /// </summary>
        private int Calc(int source, int value, string type)
        {
            switch (type)
            {
                case "Add":
                    return source + value;
                case "Subtract":
                    return source - value;
                case "Multiply":
                    return source * value;
                case "Divide":
                    try
                    {
                        return source / value;
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace":
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Double version used for prices: results are rounded to disits decimals, so 10 divided by
        /// 3 gives 3.33. A zero divisor is tested explicitly because double division by zero yields
        /// infinity rather than throwing. Replace returns the entered value without rounding.
        /// </summary>
        private double Calc(double source, double value, string type, int disits = 2)
        {
            switch (type)
            {
                case "Add":
                    return Math.Round(source + value, disits);
                case "Subtract":
                    return Math.Round(source - value, disits);
                case "Multiply":
                    return Math.Round(source * value, disits);
                case "Divide":
                    try
                    {
                        return value == 0 ? source : Math.Round(source / value, disits);
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace":
                    return value;
            }
            return source;
        }

        private void DeclarePriceSetAs_Click(object sender, RoutedEventArgs e)
        {
            string type = ((MenuItem)e.OriginalSource).Tag as string;
            double val = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePriceTitleFormat, Converter(type)), ref val))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var o in item.ContainProduct)
                    {
                        // Amount is the per-item declared Cost in the XML request; each value is
                        // recomputed from its own current amount.
                        o.Amount = Calc(o.Amount, val, type, 2);
                    }
                }
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                // The row is read from the button Tag only after the user has confirmed the reset.
                QUATAVIAOrders model = (QUATAVIAOrders)((Button)sender).Tag;
                model.reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {

            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                QUATAVIAOrders model = (QUATAVIAOrders)((Button)sender).Tag;
                // Removing the last row closes the dialog with a true result, just as clearing
                // submitted rows does.
                _viewModels.Orders.Remove(model);
                if (_viewModels.Orders.Count == 0)
                {
                    DialogResult = true;
                }
            }
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Channels stays null until the load callback runs, so this guard keeps the mapping
            // from running before the channel list exists.
            if (_viewModels.Channels != null && _viewModels.Channels.Count > 0)
            {
                _viewModels.MappingWays();
            }
            else
            {
                MessageBoxHelper.ShowMessage("当前物流渠道为空，请从新进入提交界面获取");
            }
        }

        private void AddPost_Click(object sender, RoutedEventArgs e)
        {
            // The return value of ConfigAddress is ignored here; it only matters when GetAddress
            // calls it during submit.
            ConfigAddress();
        }

        /// <summary>
        /// Opens the sender setter, then validates again. Together with GetAddress this keeps
        /// asking until the address is valid or the user answers No.
        /// </summary>
        bool ConfigAddress()
        {
            SenderSetter.ShowDialog(this);
            return GetAddress();
        }

        bool GetAddress()
        {
            // Reloads the shop's default sender first, so edits just made in SenderSetter are the
            // ones validated.
            _viewModels.RefreAddress();
            string error = _viewModels.Address.Error;
            if (string.IsNullOrWhiteSpace(error))
            {
                return true;
            }
            // Shows the validation error and offers to configure the sender. Answering No returns
            // false and cancels the submit; answering Yes reopens the setter through
            // ConfigAddress.
            return MessageBoxHelper.ConfirmYesNo(string.Format(Properties.Resources.WarehouseOrderSenderInvalidIsConfig, error), this) && ConfigAddress();
        }

        /// <summary>
        /// Converts a numeric error code from the price calculator response into a Chinese message
        /// for codes 0 to 16; any other code gets the generic unknown-error text. GetCalculator
        /// throws the text it returns.
        /// </summary>
        public static string GetErrorMsg(int errorCode)
        {

            switch (errorCode)
            {
                case 0:
                    {
                        return "系统内错误，请联系CDEK技术支持";
                    }
                case 1:
                    {
                        return "您提交的接口版本已经不支持的";
                    }
                case 2:
                    {
                        return "验证失败";
                    }
                case 3:
                    {
                        return "未找到符合条件的服务";
                    }
                case 4:
                    {
                        return "提交的包裹的信息不符规则（goods的内容）";
                    }
                case 5:
                    {
                        return "没提交包裹（goods的内容）";
                    }
                case 6:
                    {
                        return "没提交运费率代码";
                    }
                case 7:
                    {
                        return "没提交始发城市";
                    }
                case 8:
                    {
                        return "没提交目的城市";
                    }
                case 9:
                    {
                        return "没提交预计发货日期（可提交了验证信息）";
                    }
                case 10:
                    {
                        return "派送模式不对";
                    }
                case 11:
                    {
                        return "格式不对";
                    }
                case 12:
                    {
                        return "码失败，预料收";
                    }
                case 13:
                    {
                        return "提交的始发邮编未找到在CDEK数据库";
                    }
                case 14:
                    {
                        return "提交的寄件人的邮编属于两个或更多城市，寄件人的城市不明确";
                    }
                case 15:
                    {
                        return "提交的目的邮编未找到在CDEK数据库";
                    }
                case 16:
                    {
                        return "提交的收件人的邮编属于两个或更多城市，收件人的城市不明确";
                    }
            }
            return "未知错误";
        }

        private void CertificateInformation_Click(object sender, RoutedEventArgs e)
        {
            // The bool result is ignored; the dialog's save or reload already happens inside
            // PickupSetter1.
            PickupSetter1();
        }

        private bool PickupSetter1()
        {
            // Edits the passport data held in Sender1; the third argument is the dialog title.
            bool? code = CertificateInformation.ShowDialog(_viewModels.Sender1, this, "护照信息配置");

            if (code == true)
            {
                // A confirmed dialog writes Sender1 to the XML file, so later runs of the window
                // load the same passport data.
                _viewModels.SavePickupAddress1();
                return true;
            }
            else
            {
                // On cancel, the object is replaced with the copy saved on disk, so any changes
                // the dialog left on Sender1 are dropped.
                _viewModels.LoadPickupAddress1();
            }
            return false;
        }

        private void LengthDu_Click(object sender, RoutedEventArgs e)
        {
            double val = 0;
            if (InputDialog.ShowInputDialog(Properties.Resources.WeightSetAsTitle, ref val))
            {
                foreach (var item in _viewModels.Orders)
                {
                    // Dimensions are stored per order, not per product, and are sent as the
                    // package SizeA, SizeB and SizeC values.
                    item.LengthDu = val;
                }
            }
        }

        private void WidthDu_Click(object sender, RoutedEventArgs e)
        {
            double val = 0;
            if (InputDialog.ShowInputDialog(Properties.Resources.WeightSetAsTitle, ref val))
            {
                foreach (var item in _viewModels.Orders)
                {
                    // Same bulk pattern as LengthDu: the entered value goes onto every row's
                    // WidthDu.
                    item.WidthDu = val;
                }
            }
        }

        private void HeightDu_Click(object sender, RoutedEventArgs e)
        {
            double val = 0;
            if (InputDialog.ShowInputDialog(Properties.Resources.WeightSetAsTitle, ref val))
            {
                foreach (var item in _viewModels.Orders)
                {
                    // Same bulk pattern: the entered value goes onto every row's HeightDu, which
                    // becomes SizeC in the request.
                    item.HeightDu = val;
                }
            }
        }

        private void ActualWeight_Click(object sender, RoutedEventArgs e)
        {
            double val = 0;
            if (InputDialog.ShowInputDialog(Properties.Resources.WeightSetAsTitle, ref val))
            {
                foreach (var item in _viewModels.Orders)
                {
                    // ActualWeight feeds the calculator JSON in JsonDatas; the XML request instead
                    // uses the summed product weights.
                    item.ActualWeight = val;
                }
            }
        }

        private void RecipientINN_Click(object sender, RoutedEventArgs e)
        {
            string val = null;
            if (InputDialog.ShowInputDialog(Properties.Resources.WeightSetAsTitle, ref val))
            {
                foreach (var item in _viewModels.Orders)
                {
                    // RecipientINN is written unchanged into the Order element of the request.
                    item.RecipientINN = val;
                }
            }
        }

        private void ShipperName_Click(object sender, RoutedEventArgs e)
        {
            string val = null;
            if (InputDialog.ShowInputDialog(Properties.Resources.WeightSetAsTitle, ref val))
            {
                foreach (var item in _viewModels.Orders)
                {
                    // ShipperName and ShipperAddress are order-level values, separate from the
                    // shop sender taken from Address.
                    item.ShipperName = val;
                }
            }
        }

        private void ShipperAddress_Click(object sender, RoutedEventArgs e)
        {
            string val = null;
            if (InputDialog.ShowInputDialog(Properties.Resources.WeightSetAsTitle, ref val))
            {
                foreach (var item in _viewModels.Orders)
                {
                    // Written into the ShipperAddress attribute of every order's request.
                    item.ShipperAddress = val;
                }
            }
        }

        private void HiddenLogistics_Click(object sender, RoutedEventArgs e)
        {
            var ways = _viewModels.Channels.ToList();
            if (ways.Count() > 0)
            {
                // The dialog lists every channel. The channels the user leaves selected stay
                // visible, and the rest are treated as hidden.
                WarehouseOrderFilterDialog dialog = new WarehouseOrderFilterDialog(ways, true, _viewModels.LogisticsService) { Owner = this };
                if (dialog.ShowDialog() == true)
                {
                    List<QUATAVIABusiness> logines = dialog.SelectedItems.ToList();
                    // An empty selection saves nothing, so the hidden list on disk stays as it
                    // was.
                    if (logines.Count > 0)
                    {
                        foreach (var item in ways)
                        {
                            if (logines.Contains(item))
                            {
                                logines.Remove(item);
                            }
                            else
                            {
                                logines.Add(item);
                            }
                        }
                        // Saves the codes of the channels not selected. Example: with channels
                        // 136, 137 and 138 and only 136 selected, it writes 137 and 138, and
                        // ShowChannels becomes just 136.
                        _viewModels.SaveShipWayHidden(ways.Where(s => !dialog.SelectedItems.Select(a => a.Code).ToList().Contains(s.Code)).Select(d => d.Code).ToList());
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("当前列表没有数据，请重新选择订单后进行此操作");
            }
        }

        private void Warehouser_Click(object sender, RoutedEventArgs e)
        {
            MenuItem me = (MenuItem)sender;
            string id = me.Tag.ToString();
            foreach (var item in _viewModels.Orders)
            {
                // Looks the code up in ShowChannels, so a hidden or unknown code sets every row's
                // Shipping_method to null.
                item.Shipping_method = _viewModels.ShowChannels.FirstOrDefault(s => s.Code == id);
            }
        }

        #endregion
    }

    // view models.
    partial class CreateOrder
    {
        /// <summary>
        /// Bindable state for the window: the wrapped orders, the full and visible channel lists,
        /// progress flags, the sender address and passport data. It also does all network
        /// submission and the file persistence for hidden channels and passport data.
        /// </summary>
        public class ViewModels : System.ComponentModel.INotifyPropertyChanged
        {

            #region Fields

            /// <summary>
            /// Needed to hook the window's Loaded event and to close the window from callbacks
            /// through DialogResult.
            /// </summary>
            private readonly CreateOrder _owner;
            /// <summary>
            /// Codes of the hidden channels, one per line in the file at FilePath; null means
            /// nothing is hidden.
            /// </summary>
            private string[] logisticsService;
            private ReadOnlyCollection<QUATAVIABusiness> showChanels;
            public ObservableCollection<QUATAVIAOrders> _orders;
            #endregion

            #region Constructors

            /// <summary>
            /// Passport data sent for some channels in GetXmlDatas; after LoadPickupAddress1 runs
            /// it is never null.
            /// </summary>
            public SendCertificateInformation Sender1 { get; private set; }

            /// <summary>
            /// Wraps every source order in a row in input order and loads the passport data right
            /// away. The channel fetch waits for Loaded so it can report progress on a visible
            /// window.
            /// </summary>
            public ViewModels(CreateOrder owner, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
            {
                _owner = owner;
                ShopType = type;
                Source = datas;
                List<QUATAVIAOrders> o = new List<QUATAVIAOrders>();
                foreach (var item in datas)
                {
                    o.Add(new QUATAVIAOrders(item));
                }
                Orders = new ObservableCollection<QUATAVIAOrders>(o);
                LoadPickupAddress1();
                _owner.Loaded += _owner_Loaded;
            }
            #endregion
            /// <summary>
            /// Without a valid login no channels are loaded, so mapping and single-channel
            /// selection have nothing to work with.
            /// </summary>
            void _owner_Loaded(object sender, RoutedEventArgs e)
            {
                if (Helper.ValidationLogin())
                {
                    IsWaiting = true;
                    WaitMessage = "正在获取数据……";
                    ThreadProxy.Execute<List<QUATAVIABusiness>>(GetLogisticsWays, GetCitiesListCallback);
                }
            }

            /// <summary>
            /// Runs on a ThreadProxy worker and returns a fixed list of channels, each with a
            /// Chinese display name, a code and an English name. The code is written as
            /// TariffTypeCode in the XML request. Returns null when the login check fails, and the
            /// callback then closes the window.
            /// </summary>
            List<QUATAVIABusiness> GetLogisticsWays()
            {
                if (Helper.ValidationLogin())
                {
                    IsWaiting = true;
                    WaitMessage = Lang.LoadingShippingWays;
                    try
                    {
                        List<QUATAVIABusiness> channs = new List<QUATAVIABusiness>() {
                        new QUATAVIABusiness("快件 库到库","136","Parcel W-W"),
                        new QUATAVIABusiness("快件 库到门","137","Parcel W-D"),
                        new QUATAVIABusiness("快件 门到库","138","Parcel D-W"),
                        new QUATAVIABusiness("快件 门到门","139","Parcel D-D"),
                        new QUATAVIABusiness("经济性快件 库到门","233","Economy Parcel W-D"),
                        new QUATAVIABusiness("经济性快件 库到库","234","Economy Parcel W-W"),
                        new QUATAVIABusiness("CDEK快递 库到库","291","CDEK Express W-W"),
                        new QUATAVIABusiness("CDEK快递 门到门","293","CDEK Express D-D"),
                        new QUATAVIABusiness("CDEK快递 库到门","294","CDEK Express W-D"),
                        new QUATAVIABusiness("CDEK快递 门到库","295","CDEK Express D-W"),
                        new QUATAVIABusiness("中俄快递 库到库","243","China Express W-W"),
                        new QUATAVIABusiness("中俄快递 门到门","245","China Express D-D"),
                        new QUATAVIABusiness("中俄快递 库到门","246","China Express W-D"),
                        new QUATAVIABusiness("中俄快递 门到库","247","China Express D-W"),
                        new QUATAVIABusiness("小包快递 门到门","1","Express Light D-D"),
                        new QUATAVIABusiness("小包快递 库到库","10","Express Light W-W"),
                        new QUATAVIABusiness("小包快递 库到门","11","Express Light W-D"),
                        new QUATAVIABusiness("小包快递 门到库","12","Express Light D-W"),
                        new QUATAVIABusiness("间断性小包快递 库到门","238","Express Light Inerval W-D"),
                        new QUATAVIABusiness("间断性小包快递 库到库","239","Express Light Inerval W-W"),
                        new QUATAVIABusiness("经济性特快 库到库","5","Economy express W-W"),
                        new QUATAVIABusiness("重货快递 库到库","15","Express heavy weight W-W"),
                        new QUATAVIABusiness("重货快递 库到门","16","Express heavy weight W-D"),
                        new QUATAVIABusiness("重货快递 门到库","17","Express heavy weight D-W"),
                        new QUATAVIABusiness("重货快递 门到门 ","18","Express heavy weight D-D"),
                        new QUATAVIABusiness("9点之前的特快 门到门","57","Super express till 9 D-D"),
                        new QUATAVIABusiness("10点之前的特快 门到门","58","Super express till 10 D-D"),
                        new QUATAVIABusiness("12点之前的特快 门到门","59","Super express till 12 D-D"),
                        new QUATAVIABusiness("14点之前的特快 门到门","60","Super express till 14 D-D"),
                        new QUATAVIABusiness("16点之前的特快 门到门","61","Super express till 16 D-D"),
                        new QUATAVIABusiness("18点之前的特快 门到门","3","Super express till 18 D-D"),
                        new QUATAVIABusiness("干线快递 库到库","62","Main express W-W"),
                        new QUATAVIABusiness("干线特快 库到库","63","Main super express W-W"),
                    };
                        return channs;
                    }
                    catch (Exception ex)
                    {
                        // Wraps only the message in a new exception; ThreadProxy hands it to the
                        // callback as result.Error.
                        throw new Exception(ex.Message);
                    }
                    finally
                    {
                        // The finally block clears the progress state on every exit, including the
                        // normal return of the list.
                        IsWaiting = false;
                        WaitMessage = string.Empty;
                    }
                }
                return null;
            }

            /// <summary>
            /// Runs after GetLogisticsWays on the ThreadProxy callback; an error or a null list
            /// closes the window with a false result.
            /// </summary>
            void GetCitiesListCallback(ThreadProxyCallbackResult result)
            {

                if (result.HasError)
                {
                    MessageBoxHelper.ShowDialogMessage(result.Error.Message,null);
                    _owner.DialogResult = false;
                }
                else
                {
                    var ds = (List<QUATAVIABusiness>)result.Result;
                    if (ds == null)
                    {
                        if (_owner.IsOpen())
                            _owner.DialogResult = false;
                    }
                    else
                    {
                        // The order matters: Channels must be set before GetShipWayHidden filters
                        // it into ShowChannels, and MappingWays then reads ShowChannels.
                        Channels = new ReadOnlyCollection<QUATAVIABusiness>(ds);
                        GetShipWayHidden();
                        MappingWays();
                    }
                }
            }

            /// <summary>
            /// 映射物流渠道
            /// </summary>
            public void MappingWays()
            {
                // Passes the distinct old shipping-way names and the visible channel names to
                // LogisticsHelper.Mapping, which returns a dictionary from old name to channel
                // name, or null, in which case no row changes.
                var dict = new LogisticsHelper().Mapping(
                        ShopType,
                        LogisticsCompany.Russia,
                        //获取需要映射物流渠道名称
                        Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(),
                        ShowChannels.Select(c => c.Name).ToArray(),
                        true
                        );
                if (dict != null)
                {
                    foreach (var item in Orders)
                    {
                        // The mapped name is looked up in the full Channels list. A row whose old
                        // way has no key in dict makes the indexer throw, and a mapped name with
                        // no matching channel makes First throw.
                        item.Shipping_method = Channels.First(p => p.Name == dict[item.Source.OldLogistics.ShippingWay]);
                        string post = string.Empty;
                        // The postcode is used only when the row has a receiving city; otherwise
                        // an empty postcode goes to the lookup.
                        if (item.RecCity != null)
                        {
                            post = item.PostCode;
                        }
                        // Each row costs two HTTP requests, a city lookup and then a pickup-point
                        // list; a failure shows a message and leaves PvzList null.
                        item.PvzList = GetPvzList(post);
                    }
                }
            }


            public string[] LogisticsService
            {
                get
                { return logisticsService; }
                set
                {
                    if (logisticsService != value)
                    {
                        logisticsService = value;
                        OnPropertyChanged("LogisticsService");
                    }
                }
            }

            /// <summary>
            /// 物流渠道配置文件
            /// </summary>
            /// <returns></returns>
            private string FilePath()
            {
                // Creates the settings folder when needed. The file name starts with
                // Helper.Company, so each company keeps its own list of hidden channels.
                string path = LogisticsHelper.SettingPath;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return Path.Combine(path, Helper.Company +"QUATAVIAShipWayHidden.txt");
            }

            public void SaveShipWayHidden(List<string> listShipWayIds)
            {
                // Overwrites the file with one code per line, then updates the in-memory list and
                // the visible channels so the menus change at once.
                File.WriteAllLines(FilePath(), listShipWayIds.ToArray());
                LogisticsService = listShipWayIds.ToArray();
                SetShowChannel(LogisticsService);
            }

            public ReadOnlyCollection<QUATAVIABusiness> ShowChannels
            {
                get
                {
                    return showChanels;
                }
                set
                {
                    if (showChanels != value)
                    {
                        showChanels = value;
                        OnPropertyChanged("ShowChannels");
                    }
                }
            }

            /// <summary>
            /// Removes the given codes from Channels. Example: with ids 137 and 138 and channels
            /// 136, 137 and 138, ShowChannels becomes just 136. A null or empty array shows every
            /// channel.
            /// </summary>
            private void SetShowChannel(string[] ids)
            {
                if (ids != null && ids.Length > 0)
                {
                    ShowChannels = new ReadOnlyCollection<QUATAVIABusiness>(Channels.Where(s => !ids.Contains(s.Code)).ToList());
                }
                else
                {
                    ShowChannels = Channels;
                }
            }
            private void GetShipWayHidden()
            {
                try
                {
                    // Reads the list as UTF-8; a missing file leaves LogisticsService as it was,
                    // which is null on first use.
                    if (File.Exists(FilePath()))
                        LogisticsService = File.ReadAllLines(FilePath(), Encoding.UTF8);
                }
                catch
                {

                }
                finally
                {
                    // Runs even when reading fails, because read errors are swallowed by the empty
                    // catch, so ShowChannels is always rebuilt from Channels.
                    SetShowChannel(LogisticsService);
                }
            }

            #region 实现INotifyPropertyChanged接口

            /// <summary>
            /// NonSerialized on the backing field keeps subscribers out of any serialization of the
            /// view model.
            /// </summary>
            [field: NonSerialized]
            private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            /// <summary>
            /// Raises PropertyChanged only when there is at least one subscriber, such as a WPF
            /// binding.
            /// </summary>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion End of 实现INotifyPropertyChanged接口

            #region 进度条

            private bool _isWaiting;

            /// <summary>
            /// Drives the progress display. It is set from worker threads in GetLogisticsWays and
            /// Submit, and notifies only on an actual change.
            /// </summary>
            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;

                        OnPropertyChanged("IsWaiting");
                    }
                }
            }

            private string _waitMessage;

            /// <summary>
            /// Progress text shown with IsWaiting; it is cleared to empty in GetLogisticsWays once
            /// the channels are built.
            /// </summary>
            public string WaitMessage
            {
                get { return _waitMessage; }
                set
                {
                    if (_waitMessage != value)
                    {
                        _waitMessage = value;
                        OnPropertyChanged("WaitMessage");
                    }
                }
            }

            #endregion


            /// <summary>
            /// 店铺类型
            /// </summary>
            public ShopType ShopType { get; private set; }

            // source
            /// <summary>
            /// 订单列表
            /// </summary>
            public ReadOnlyCollection<LogisticsOrder2> Source { get; private set; }

            /// <summary>
            /// 开发平台使用的订单
            /// </summary>
            public ObservableCollection<QUATAVIAOrders> Orders { get; private set; }

            /// <summary>
            /// 物流渠道列表
            /// </summary>
            // service.
            ReadOnlyCollection<QUATAVIABusiness> channels;
            /// <summary>
            /// The full channel list from GetLogisticsWays; ShowChannels is the filtered view used
            /// for menus and mapping, while row lookups by name in MappingWays use this list.
            /// </summary>
            public ReadOnlyCollection<QUATAVIABusiness> Channels
            {
                get
                {
                    return channels;
                }
                set
                {
                    if (channels != value)
                    {
                        channels = value;
                        OnPropertyChanged("Channels");
                    }
                }
            }

            /// <summary>
            /// Single-order entry point used by the per-row submit button; it sets IsWaiting around
            /// one call to submit.
            /// </summary>
            public bool Submit(QUATAVIAOrders order)
            {

                IsWaiting = true;
                bool result = submit(order);
                IsWaiting = false;
                return result;

            }

            /// <summary>
            /// Posts one order and returns true on success. A row already submitted returns true
            /// with no network call, so submitting the whole batch again skips it. A row whose
            /// Error text is not blank is never sent.
            /// </summary>
            private bool submit(QUATAVIAOrders order)
            {
                if (!order.IsSubmitted)
                {
                    string error = order.Error;
                    if (string.IsNullOrWhiteSpace(error))
                    {
                        // Element 0 is the account written to the request, and element 1 is the
                        // secret mixed into the Secure hash in GetXmlDatas.
                        string[] datas = Helper.CusIdAndToken();
                        string xmlData = string.Empty;
                        try
                        {
                            xmlData = GetXmlDatas(order, datas);
                        }
                        catch (Exception e)
                        {
                            // Errors while building the request are stored on the row rather than
                            // shown in a dialog, and the order counts as not submitted.
                            order.ErrorMessage=e.Message;
                            return false;
                        }
                        using (WebClient client = new WebClient())
                        {

                            string msg = null;
                            try
                            {
                                // The XML travels as a single form field named xml_request. It is
                                // URL-encoded in UTF-8, which matches the form content type set
                                // here.
                                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                                #region 5.15

                                msg = Encoding.UTF8.GetString(client.UploadData(Helper.SubmitUrl, "POST", Encoding.UTF8.GetBytes("xml_request=" + HttpUtility.UrlEncode(xmlData, Encoding.UTF8))));
                                #endregion
                            }
                            catch
                            {
                                // On a network failure msg stays null, so control falls through to
                                // the final return false and the row's ErrorMessage is left
                                // unchanged.
                                MessageBoxHelper.ShowDialogMessage("链接异常,请稍后再试,或联系俄罗斯快递GZSS客服！", null);
                            }

                            if (msg != null)
                            {
                                try
                                {
                                    var drs = new XmlDocument();
                                    drs.LoadXml(msg);
                                    // The response is read as XML, and every Order element is
                                    // checked in document order.
                                    XmlNodeList nodes = drs.GetElementsByTagName("Order");
                                    string DispatchNumber = string.Empty;
                                    if (nodes != null && nodes.Count >= 1)
                                    {

                                        foreach (XmlNode item in nodes)
                                        {
                                            // The first Order carrying a DispatchNumber attribute
                                            // counts as success, and the loop stops there.
                                            if (item.Attributes["DispatchNumber"] != null)
                                            {
                                                DispatchNumber = item.GetAttributeValue("DispatchNumber");
                                                break;
                                            }
                                            else
                                            {
                                                // ERROR
                                                string msgErr = item.GetAttributeValue("Msg");
                                                #region 10.16

                                                // Removes key=number pairs such as Code=12 from the
                                                // message before translation, then appends the
                                                // translated line to the error text.
                                                string newmsgErr = Regex.Replace(msgErr, "[a-zA-Z]+=[0-9]+", "");
                                                error += string.Format("{0}\r\n", new BLL.TranslatorBLL().Translate(newmsgErr, false));
                                                #endregion
                                            }

                                        }
                                    }
                                    else
                                    {
                                        // A response without Order elements is shown to the user
                                        // as raw text through the row's error.
                                        error = msg;
                                    }
                                    if (!string.IsNullOrWhiteSpace(DispatchNumber))
                                    {
                                        string trackNumber = DispatchNumber;
                                        // Stores the dispatch number as the new tracking number on
                                        // the source LogisticsOrder2, together with the chosen
                                        // channel's name. This is how the result reaches the
                                        // orders passed into the window.
                                        order.Source.NewLogistics = new LogisticsResult2(trackNumber,
                                            order.Shipping_method.Name, default(double?), default(double?));
                                        order.IsSubmitted = true;
                                        return true;
                                    }

                                    // Replaces one spelling with another in the message text
                                    // before it is shown on the row.
                                    order.ErrorMessage = error.Replace("SDEK", "CDEK");
                                    order.IsSubmitted = false;

                                    return false;
                                }
                                catch
                                {
                                    // A response that cannot be parsed as XML shows a dialog and
                                    // returns false without changing the row's error.
                                    MessageBoxHelper.ShowDialogMessage("俄罗斯快递GZSS格式出错，请联系俄罗斯快递GZSS客服！", null);
                                    return false;
                                }

                            }
                        }
                    }
                    else
                    {
                        // 错误信息
                        order.ErrorMessage = "有必填字段未输入，请输入后再提交！";

                    }
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Builds a one-order DeliveryRequest: the header carries the account and a Secure
            /// value, the MD5 of the UTC date string, an ampersand and the secret. Each string
            /// passes through Attr for XML escaping. Both city codes come from postcode lookups
            /// that show a message and return null on failure; Attr keeps the null, which
            /// AppendFormat writes as an empty attribute.
            /// </summary>
            private string GetXmlDatas(QUATAVIAOrders order, string[] datas)
            {
                // Combines street, city and province with semicolons into the single Street
                // attribute used by both address forms below.
                string Address_Datas = order.Street + ";" + order.RecCity + ";" + order.RecProvince;
                string rec_cityID = GetCityID(order.PostCode, "收");
                string sen_cityID = GetCityID(Address.SendPostCode, "寄");
                StringBuilder builder = new StringBuilder(1024);

                builder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                builder.AppendFormat("<DeliveryRequest DeveloperKey=\"YOUR_DEVELOPER_KEY\" Number =\"{0}\" Date = \"{1}\" Lang=\"zho\" Account = \"{2}\" Secure = \"{3}\" OrderCount = \"1\">", Attr(order.Number), Attr(Helper.DateUtcTostring(System.DateTime.UtcNow)), Attr(datas[0]), Attr(Helper.GenMD5(Helper.DateUtcTostring(System.DateTime.UtcNow) + "&" + datas[1], Encoding.UTF8)));
                builder.AppendFormat(
                    "<Order Number=\"{0}\" DeliveryRecipientCost=\"0\" SendCityCode=\"{4}\" RecCityCode=\"{5}\" RecipientName=\"{1}\" " +
                    "Phone=\"{2}\" TariffTypeCode=\"{3}\" DateInvoice=\"{7}\"  RecipientINN =\"{6}\" " +
                    "SellerAddress=\"{8}\" SellerName=\"{9}\" ShipperAddress=\"{10}\" ShipperName=\"{11}\" >",
                     Attr(order.Number), Attr(order.RecipientName), Attr(order.Phone), Attr(order.Shipping_method.Value), Attr(sen_cityID), Attr(rec_cityID), Attr(order.RecipientINN),
                     Attr(Helper.DateUtcTostring(System.DateTime.UtcNow)), Attr(Address.SendAddress), Attr(Address.SendContact), Attr(order.ShipperAddress), Attr(order.ShipperName));
                // A Goodstype value of Y sends a pickup-point address with the selected PvzCode;
                // any other value sends street, house and flat.
                if (order.Goodstype.Value == "Y")//如果是配送到点
                {
                    builder.AppendFormat("<Address PvzCode=\"{0}\"  RegionName=\"{1}\"  CityName=\"{2}\" Street=\"{3}\"/>", Attr(order.Pvz?.Value), Attr(order.RecProvince), Attr(order.RecCity), Attr(Address_Datas.Replace("\"", " ")));
                }
                else
                {
                    builder.AppendFormat("<Address Street=\"{0}\" House=\"{1}\" Flat=\"{2}\" RegionName=\"{3}\"  CityName=\"{4}\" />", Attr(Address_Datas.Replace("\"", " ")), Attr(order.House), Attr(order.Flat), Attr(order.RecProvince), Attr(order.RecCity));

                }
                #region 如果是CDEK(包括“基本”、“优惠+运单解锁”)，Sender(护照信息)

                string name = order.Shipping_method.Name;
                // Passport data is added only when the channel's display name contains one of
                // these two substrings, so renaming entries in GetLogisticsWays changes whether
                // passport data is sent.
                if (name.Contains("CDEK快递") || name.Contains("中俄快递"))
                {
                    builder.AppendFormat("<Passport Series=\"{0}\"  Number=\"{1}\"  IssueDate=\"{2}\" IssuedBy=\"{3}\" DateBirth=\"{4}\"/>",
                    Attr(Sender1.ID), Attr(Sender1.PassPort), Attr(Sender1.CUC), Attr(Sender1.BirthDate), Attr(Sender1.CCUC));
                }
                double weight = 0;
                // The package weight is the sum of each product's Weight. Example: products
                // weighing 0.5 and 1.2 give a Weight of 1.7.
                order.ContainProduct.ToList().ForEach(t => weight += t.Weight);
                // The order number serves as both package number and barcode; the sizes come from
                // the order-level LengthDu, WidthDu and HeightDu.
                builder.AppendFormat("<Package Number=\"{0}\" BarCode=\"{2}\" Weight=\"{1}\" SizeA=\"{3}\" SizeB=\"{4}\" SizeC=\"{5}\">", Attr(order.Number), weight, Attr(order.Number), order.LengthDu, order.WidthDu, order.HeightDu);
                #endregion
                foreach (OrderProduct item in order.ContainProduct)
                {
                    // One Item per product line: Cost is the Amount, Payment is always 0, and
                    // WeightBrutto repeats Weight. The comment has its double quotes replaced with
                    // spaces, is URL-encoded and is then XML-escaped.
                    builder.AppendFormat("<Item WareKey=\"{0}\" Cost=\"{1}\" Payment=\"{2}\" Weight=\"{3}\" Amount=\"{4}\" Comment=\"{5}\" WeightBrutto =\"{6}\" Link=\"{7}\"/>", Attr(item.SkuCode), item.Amount, 0, item.Weight, item.Count, Attr(HttpUtility.UrlEncode(item.SkuProperties.Replace("\"", " "))), item.Weight, Attr(order.Link));
                }
                builder.Append("</Package>");
                builder.Append("</Order></DeliveryRequest>");
                return builder.ToString();
            }

            /// <summary>
            /// Returns null for null so AppendFormat writes nothing. Otherwise
            /// SecurityElement.Escape turns the characters &lt;, &gt;, &amp;, double quote and
            /// apostrophe into XML entities.
            /// </summary>
            private static string Attr(object value)
            {
                return value == null ? null : SecurityElement.Escape(value.ToString());
            }

            /// <summary>
            /// Submits the orders one at a time in array order on the calling worker thread. Each
            /// call overwrites result, so the return value is the last order's outcome, and an
            /// empty array gives false.
            /// </summary>
            public bool Submit(QUATAVIAOrders[] orders)
            {
                bool result = false;
                IsWaiting = true;
                foreach (var item in orders)
                {
                    result = submit(item);
                }
                IsWaiting = false;
                return result;
            }
            /// <summary>
            /// Asks the city service, through Helper.HostUri, for the cities matching a postcode
            /// and returns the cityCode of the first match. An empty answer shows a message naming
            /// the sending or receiving side through sign; any exception is shown and also returns
            /// null.
            /// </summary>
            static string GetCityID(string val, string sign)

            {
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        string cityid = null;
                        client.Headers[HttpRequestHeader.ContentType] = "application/json";
                        JArray retvalue1 = JArray.Parse(Encoding.UTF8.GetString(client.DownloadData(Helper.HostUri(string.Format("http://integration.cdek.ru/v1/location/cities/json?postcode={0}", val)))));
                        if (retvalue1.Any())
                        {
                            cityid = retvalue1[0]["cityCode"].Value<string>();
                        }
                        if (cityid != null)
                        {
                            return cityid;
                        }
                        MessageBoxHelper.ShowMessage(string.Format("所填写{0}件人邮编CDEK库中不存在", sign));
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    MessageBoxHelper.ShowMessage(ex.Message);
                    return null;
                }
            }
            /// <summary>
            /// Resolves the receiving city from the postcode, then downloads that city's pickup
            /// points from the pvz array. A point with an empty name is labelled with its code.
            /// Returns null when no city is found, the array check fails, or a request throws.
            /// </summary>
            private List<QUATAVIABusiness> GetPvzList(string val)
            {
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        string ID = GetCityID(val, "收");
                        if (ID != null)
                        {
                            client.Headers[HttpRequestHeader.ContentType] = "application/json";
                            JArray retvalue1 = (JObject.Parse(Encoding.UTF8.GetString(client.DownloadData(Helper.HostUri(string.Format("http://integration.cdek.ru/pvzlist/v1/json?cityid={0}&lang=zho", ID)))))).Value<JArray>("pvz");
                            List<QUATAVIABusiness> pvz = new List<QUATAVIABusiness>();
                            if (retvalue1.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var data in retvalue1)
                                {
                                    var name = data.Value<string>("name") == "" ? data.Value<string>("code") : data.Value<string>("name");
                                    pvz.Add(new QUATAVIABusiness(name, data.Value<string>("code")));
                                }
                                return pvz;
                            }
                            return null;
                        }
                        return null;
                    }
                }
                catch (Exception x)
                {
                    MessageBoxHelper.ShowMessage(x.Message);
                    return null;
                }
            }

            /// <summary>
            /// 订单计算，设置物流价格及货币类型
            /// </summary>
            /// <param name="order">订单</param>
            /// <param name="datas">customid/key</param>
            private List<QUATAVIABusiness> GetCalculator(QUATAVIAOrders order, string[] datas, string id, string val)
            {
                try
                {
                    string json = JsonDatas(order, datas, id, val);
                    if (Helper.ValidationLogin())
                    {
                        string msg = string.Empty;
                        using (NewWebClient client = new NewWebClient(6000))
                        {
                            client.Headers["Content-type"] = "application/json";
                            msg = Encoding.UTF8.GetString(client.UploadData(Helper.HostUri("http://api.cdek.ru/calculator/calculate_price_by_json.php"), Encoding.UTF8.GetBytes(json)));
                        }
                        List<QUATAVIABusiness> listResult = new List<QUATAVIABusiness>();
                        JObject objs = JObject.Parse(msg);
                        JArray error = objs.Value<JArray>("error");
                        JObject result = objs.Value<JObject>("result");
                        if (error.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var errorItem in error)
                            {
                                var message = CreateOrder.GetErrorMsg(errorItem.Value<int>("code"));
                                throw new Exception(message);
                            }
                        }
                        else
                        {
                            listResult.Add(new QUATAVIABusiness(result.Value<string>("currency"), result.Value<string>("tariffId")));
                            return listResult;
                        }
                    }
                    throw new Exception("麻烦填写授权信息");
                }
                catch (Exception ex)
                {
                    // Rethrows the caught exception to the caller, so every failure in this method
                    // reaches the caller as an exception.
                    throw ex;
                }
            }

            /// <summary>
            /// Serializes one goods entry with the order's ActualWeight and dimensions. id goes
            /// into authLogin and val into dateExecute; the tariff and sender postcode fields take
            /// the Value and Code of the chosen channel.
            /// </summary>
            public string JsonDatas(QUATAVIAOrders order, string[] datas, string id, string val)
            {
                ArrayList list = new ArrayList();
                var tariff = new
                {
                    weight = order.ActualWeight,
                    length = order.LengthDu,
                    width = order.WidthDu,
                    height = order.HeightDu
                };
                list.Add(tariff);
                return JsonConvert.SerializeObject(new
                {
                    version = "1.0",
                    dateExecute = val,
                    authLogin = id,
                    tariffId = order.Shipping_method.Value,
                    senderCityPostCode = order.Shipping_method.Code,
                    goods = list
                });
            }

            public string GetSendFileName1()
            {

                // The passport file sits in the application data folder under a fixed name, shared
                // by every shop.
                return Path.Combine(AppUtility.DataPath, "QUATAVIAPassport.xml");
            }

            // 持久化配置
            public void SavePickupAddress1()
            {
                // Writes Sender1 as XML to the path from GetSendFileName1, and LoadPickupAddress1
                // reads the same file back.
                SerializeHelper.Serialize<SendCertificateInformation>(Sender1, this.GetSendFileName1(), SerializeType.Xml);
            }

            public void LoadPickupAddress1()
            {
                try
                {
                    // Any failure, such as a missing file or unreadable XML, gives an empty
                    // SendCertificateInformation, so Sender1 always holds an object afterwards.
                    Sender1 = SerializeHelper.Deserialize<SendCertificateInformation>(this.GetSendFileName1(), SerializeType.Xml);
                }
                catch
                {
                    Sender1 = new SendCertificateInformation();
                }
            }
            /// <summary>
            /// 发件人信息
            /// </summary>
            public SendAddressInfo Address { get; private set; }
            /// <summary>
            /// 获取发件人信息
            /// </summary>
            public void RefreAddress()
            {

                // Reads the current shop's default sender. A new SendAddressInfo is made on every
                // call, so GetAddress always validates fresh data. Without a default sender every
                // field stays unset.
                Addresser model = AddresserBLL.EnsureInstance().GetShopDefaultAddress(AppContext.CurrentShop);
                Address = new SendAddressInfo();
                if (Address != null && model != null)
                {
                    Address.SendCity = model.City;
                    // Joins province, city and address with no separator; this combined text
                    // becomes SellerAddress in the request.
                    Address.SendAddress = model.Province + model.City + model.Address;
                    Address.SendContact = model.Name;
                    Address.SendCountry = model.Country;
                    Address.SendPostCode = model.Zip;
                    Address.SendProvince = model.Province;
                    Address.SendTel = model.Tel;
                    Address.SendMobile = model.Mobile;
                }

            }

        }
    }
}
