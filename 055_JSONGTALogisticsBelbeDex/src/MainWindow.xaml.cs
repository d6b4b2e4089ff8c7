/*
 * Shows a modal window that turns a batch of logistics orders into editable declaration items and
 * submits them, one request per order, to the address Common.GetSubmitUri gives for the chosen
 * company. The static ShowDialog entry point builds the window on the UI thread. The window
 * creates a nested view model that wraps each incoming order and restores saved choices; once the
 * window has loaded, it fetches the shipping channels, maps each order's shop shipping method onto
 * one, and may open the customs code matching dialog. Menu handlers apply bulk edits across every
 * product of every order, while button handlers confirm with the user and hand reset, removal and
 * submission to the view model. Submission goes through ThreadProxy, posts JSON built from each
 * order, stores the returned tracking number on the source order and writes any failure into that
 * item's ErrorMessage.
 */
namespace JSON.GTA.Logistics.BelbeDex {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using JSON.GTA;
    using JSON.GTA.API.Contract;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity;
    using JSON.GTA.Logistics;
    using JSON.GTA.Logistics.BelbeDex.Entity;
    using JSON.GTA.Utilities;
    using Newtonsoft.Json.Linq;
    using JSON.GTA.Logistics.BelbeDex.Properties;
    using System.IO;
    using System.Reflection.Emit;

    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : BaseWindow {
        /// <summary>
        /// The nested view model, created once in the constructor and also used as the DataContext;
        /// every handler below reads or changes orders through it.
        /// </summary>
        private readonly ViewModel _viewModel;
        /// <summary>
        /// Static and shared by every instance; each constructor call overwrites it with the
        /// company of the window being opened.
        /// </summary>
        public static LogisticsCompany Company;

        #region 构造函数
        private MainWindow(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company) {
            Company = company;
            // The window title is the prefix text joined to the company's display name.
            Title = "提交到" + DisplayHelper.GetDisplayName(company);
            // Named XAML elements such as IsUpload are only assigned after InitializeComponent, so
            // they cannot be touched before this call.
            this.InitializeComponent();
            if (File.Exists(Common.path)) {
                // Restores the upload checkbox from the text saved by IsUpload_Click; bool.Parse
                // throws FormatException if that text is not "True" or "False" (case is ignored).
                IsUpload.IsChecked = bool.Parse(Common.GetReadLine());
            }
            // The view model constructor reads the customs matching setting from disk, so the menu
            // check state is copied from it only after this line.
            DataContext = this._viewModel = new ViewModel(this, datas, type, company);
            isValidationWeight.IsChecked = _viewModel.IsMatchingCustomsCode;         

        }
        #endregion 构造函数

        #region 静态方法
        /// <summary>
        /// Returns true only when the window closes with DialogResult true; a false or null result
        /// (cancel, exit or closing the window) gives false.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company) {
            if (Application.Current.IsUIThread()) {
                return new MainWindow(datas, type, company).ShowDialog() == true;
            } else {
                // When called off the UI thread, the same method is invoked again through the
                // dispatcher, which then takes the UI branch; the boxed bool result is unboxed
                // here.
                return (bool)Application.Current.Dispatcher.Invoke((Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, LogisticsCompany, bool>)ShowDialog, datas, type, company);
            }
        }
        #endregion 静态方法

        #region 其他事件
        private void SetAccount_Click(object sender, RoutedEventArgs e) {
            Login.ShowDialog(this);
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e) {
            this._viewModel.MappingShippingWay();
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e) {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems)) {//"确认要重置所有申报项（除已提交外）吗？"
                this._viewModel.RessetAll();
            }
        }

        private void RemoveSubmited_Click(object sender, RoutedEventArgs e) {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted)) {//"确认要移除所有已提交的申报项吗？"
                this._viewModel.RemoveSubmited();
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e) {
            if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems)) {//"确认要提交所有申报项（除已提交外）吗？"
                this._viewModel.SubmitAll();
            }
        }

        private void Eixt_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = false;
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e) {
            if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem)) {//"确认要提交当前申报项吗？"
                // Each row button carries its SXOrder in Tag; "as" gives null if the Tag holds any
                // other type.
                this._viewModel.Submit(((Button)sender).Tag as SXOrder);
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e) {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem)) {//"确认要重置当前申报项吗？"
                this._viewModel.Reset(((Button)sender).Tag as SXOrder);
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e) {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem)) {//"确认要移除当前申报项吗？"
                this._viewModel.Remove(((Button)sender).Tag as SXOrder);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Account slot 0 is the one read later by GetCurrency and submitSingle through
            // Common.GetAccount(0), so the login prompt appears as soon as it is not set up.
            if (!Common.CheckAccount(0)) {
                Login.ShowDialog(this);
            }
        }
        #endregion 其他事件

        #region 批量编辑部分
        private void DeclareNameSetAsCN_Click(object sender, RoutedEventArgs e) {
            // OriginalSource is the menu item actually clicked, so one handler serves several
            // sub-items told apart by Tag; a menu item with no Tag makes ToString throw
            // NullReferenceException.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace") {
                string text = string.Empty;
                // text starts empty and is passed by ref, so it holds the user's input only when
                // the dialog returns true; on cancel no product is touched.
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareCnNameSetAsTitle, ref text)) {
                    foreach (var item in _viewModel.OrderList) {
                        foreach (var newitem in item.ProductList) {
                            newitem.PkgCnName = text;
                        }
                    }
                }
            } else {
                // Any Tag other than "Replace" opens find-and-replace; its Executed method maps
                // each current value to the new one, applied to every product of every order.
                FindAndReplace window = new FindAndReplace() {
                    Owner = this
                };

                if (window.ShowDialog() == true) {
                    foreach (var order in this._viewModel.OrderList) {
                        foreach (var item in order.ProductList) {
                            item.PkgCnName = window.Executed(item.PkgCnName);
                        }
                    }
                }
                window = null;
            }
        }

        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e) {
            // Same flow as the Chinese name handler above, but writing PkgEnName.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace") {
                string text = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareEnNameSetAsTitle, ref text)) {
                    foreach (var item in _viewModel.OrderList) {
                        foreach (var newitem in item.ProductList) {
                            newitem.PkgEnName = text;
                        }
                    }
                }
            } else {
                FindAndReplace window = new FindAndReplace() {
                    Owner = this
                };

                if (window.ShowDialog() == true) {
                    foreach (var order in this._viewModel.OrderList) {
                        foreach (var item in order.ProductList) {
                            item.PkgEnName = window.Executed(item.PkgEnName);
                        }
                    }
                }
                window = null;
            }
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e) {
            // The Tag names the operation ("Add", "Subtract", "Multiply", "Divide" or "Replace"),
            // which both the dialog title (via Converter) and Calc use.
            string tag = ((MenuItem)e.OriginalSource).Tag as string;
            int pieces = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(tag)), ref pieces)) {
                foreach (var item in _viewModel.OrderList) {
                    foreach (var newitem in item.ProductList) {
                        // The operation is applied to each product's own quantity, so "Add 2"
                        // raises every Num by two rather than setting it to two.
                        int newpieces = Calc(newitem.Num, pieces, tag);
                        // Quantities never go below 1: with Num 3 and "Subtract 5" Calc gives -2,
                        // and the product is stored with Num 1.
                        if (newpieces < 1) {
                            newitem.Num = 1;
                        } else {
                            newitem.Num = newpieces;
                        }
                    }
                }
            }
        }

        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e) {
            string tag = ((MenuItem)e.OriginalSource).Tag as string;
            double weight = 0;
            if (InputDialog.ShowInputDialog(string.Format("统一设置重量为：", Converter(tag)), ref weight)) {
                foreach (var item in _viewModel.OrderList) {
                    foreach (var newitem in item.ProductList) {

                        // Weight is cast to double and run through the double Calc overload with
                        // two-digit rounding; for example 0.5 with "Multiply 3" becomes 1.5.
                        double newWeight = Calc(((double)newitem.Weight), weight, tag, 2);
                        if (newWeight < 0) {
                            newitem.Weight = 1;
                        } else {
                            newitem.Weight = newWeight;
                        }
                    }
                }
            }
        }

        private void DeclarePriceSetAs_Click(object sender, RoutedEventArgs e) {
            string tag = ((MenuItem)e.OriginalSource).Tag as string;
            double price = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePriceTitleFormat, Converter(tag)), ref price)) {
                foreach (var item in _viewModel.OrderList) {
                    foreach (var newitem in item.ProductList) {
                        // The price result is stored without a lower bound, so "Subtract" can
                        // leave a negative UnitPrice.
                        newitem.UnitPrice = Calc(newitem.UnitPrice, price, tag, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Integer form of the bulk operation; an unknown type returns the source unchanged, so an
        /// unrecognised Tag leaves values as they were.
        /// </summary>
        private int Calc(int source, int value, string type) {
            switch (type) {
                case "Add":
                    return source + value;
                case "Subtract":
                    return source - value;
                case "Multiply":
                    return source * value;
                case "Divide":
                    // Integer division truncates (7 / 2 gives 3); a zero divisor throws
                    // DivideByZeroException, which is caught so the source value is kept.
                    int number; try { number = source / value; } catch { number = source; }
                    return number;
                case "Replace":
                    return value;
                default:
                    return source;
            }
        }
        /// <summary>
        /// Every arithmetic result is rounded to disits decimal places with Math.Round's default
        /// midpoint rule, for example 10 divided by 3 gives 3.33; "Replace" returns the input as
        /// typed, unrounded.
        /// </summary>
        private double Calc(double source, double value, string type, int disits = 2) {
            switch (type) {
                case "Add":
                    return Math.Round(source + value, disits);
                case "Subtract":
                    return Math.Round(source - value, disits);
                case "Multiply":
                    return Math.Round(source * value, disits);
                case "Divide":
                    // Dividing a double by zero does not throw, so a divisor of zero keeps the
                    // source value rather than storing Infinity or NaN.
                    double number; try { number = value == 0 ? source : Math.Round(source / value, disits); } catch { number = source; }
                    return number;
                case "Replace":
                    return value;
                default:
                    return source;
            }
        }

        /// <summary>
        /// Maps an operation Tag to its localised title for the input dialog; an unknown Tag gives
        /// null, which string.Format renders as empty text.
        /// </summary>
        private string Converter(string type) {
            switch (type) {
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
                default:
                    return null;
            }
        }

        /// <summary>
        /// 删除报关物品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteItem_Click(object sender, RoutedEventArgs e) {
            // The delete button's Tag holds the product itself; the confirmation is asked even
            // when the Tag is not an SXOrderProduct.
            SXOrderProduct item = (sender as ImageButton)?.Tag as SXOrderProduct;
            if (MessageBoxHelper.Confirm(Properties.Resources.ConfirmTheRemovalTheCurrentCustomsProducts)) {
                // The product's owning order is not known here, so removal is tried on every
                // order; Remove simply returns false where the product is absent.
                foreach (var order in _viewModel.OrderList) {
                    order.ProductList.Remove(item);
                }
            }
        }

        private void PostType_Click(object sender, RoutedEventArgs e) {
            MenuItem menuItem = sender as MenuItem;
            var code = menuItem.Tag.ToString();
            foreach (var item in _viewModel.OrderList) {
                // The menu item's Tag holds a channel code matched against each channel's Value;
                // when no loaded channel has that code, every order gets a null PostType.
                item.PostType = _viewModel.PostTypeList.FirstOrDefault(s => s.Value == code);
            }
        }

        private void HaikwanCodeSetAs_Click(object sender, RoutedEventArgs e) {

            string text = null;
            // text starts as null, so the result depends on what the dialog returns on confirm;
            // every product's HaikwanCode is overwritten with it, including previous matches from
            // CustomsCodeMatching.
            if (InputDialog.ShowInputDialog(Properties.Resources.HaikwanCodeSetAsTitle, ref text)) {
                foreach (var item in _viewModel.OrderList) {
                    foreach (var newitem in item.ProductList) {
                        newitem.HaikwanCode = text;
                    }
                }
            }
        }

        private void SKUSetAs_Click(object sender, RoutedEventArgs e) {
            // Same Replace versus find-and-replace split as the name handlers, applied to
            // ItemCode.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace") {
                string text = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.SKUSetAsTitle, ref text)) {
                    foreach (var item in _viewModel.OrderList) {
                        foreach (var newitem in item.ProductList) {
                            newitem.ItemCode = text;
                        }
                    }
                }
            } else {
                FindAndReplace window = new FindAndReplace() {
                    Owner = this
                };
                if (window.ShowDialog() == true) {
                    foreach (var order in this._viewModel.OrderList) {
                        foreach (var item in order.ProductList) {
                            item.ItemCode = window.Executed(item.ItemCode);
                        }
                    }
                }
                window = null;
            }
        }

        /// <summary>
        /// 配货编辑按钮的点击事件
        /// </summary>
        private void DistributionSetAs_Click(object sender, RoutedEventArgs e) {

            string text = null;
            if (InputDialog.ShowInputDialog("统一设置配货信息为：", ref text)) {
                foreach (var item in _viewModel.OrderList) {
                    foreach (var newitem in item.ProductList) {
                        newitem.Distribution = text;
                    }
                }
            }
        }

        private void DeclarePeihuo_Click(object sender, RoutedEventArgs e) {
            MenuItem menuItem = e.OriginalSource as MenuItem;
            // Four branches: "Replace" asks for one value, "Sku" copies each product's ItemCode,
            // "Property" copies its Property, and any other Tag opens find-and-replace on the
            // current Distribution text.
            if (menuItem.Tag.ToString() == "Replace") {
                string text = string.Empty;
                if (InputDialog.ShowInputDialog("统一设置配货信息：", ref text)) {
                    foreach (var item in _viewModel.OrderList) {
                        foreach (var newitem in item.ProductList) {
                            newitem.Distribution = text;
                        }
                    }
                }
            } else if (menuItem.Tag.ToString() == "Sku") {
                foreach (var item in _viewModel.OrderList) {
                    foreach (var newitem in item.ProductList) {
                        newitem.Distribution = newitem.ItemCode;
                    }
                }
            } else if (menuItem.Tag.ToString() == "Property") {
                foreach (var item in _viewModel.OrderList) {
                    foreach (var newitem in item.ProductList) {
                        newitem.Distribution = newitem.Property;
                    }
                }
            } else {
                FindAndReplace window = new FindAndReplace() {
                    Owner = this
                };
                if (window.ShowDialog() == true) {
                    foreach (var order in this._viewModel.OrderList) {
                        foreach (var item in order.ProductList) {
                            item.Distribution = window.Executed(item.Distribution);
                        }
                    }
                }
                window = null;
            }
        }

        private void TotalWeightSetAs_Click(object sender, RoutedEventArgs e) {
            double weight = 0;
            if (InputDialog.ShowInputDialog("统一设置总重量为：", ref weight)) {
                foreach (var item in _viewModel.OrderList) {
                    // Sets the order-level TotalWeight on every order.
                    item.TotalWeight = weight;
                }
            }
        }

        #endregion

        #region 设置物流模板
        private void IsUpload_Click(object sender, RoutedEventArgs e) {
            // Saves the checkbox state as text; the constructor reads it back when the window next
            // opens, as long as Common.path exists.
            Common.Writes(IsUpload.IsChecked.ToString());
        }
        #endregion 设置物流模板

        /// <summary>
        /// Clears the distribution text of every product in every order, with no confirmation.
        /// </summary>
        private void DistributionSetA_Click(object sender, RoutedEventArgs e) {
            foreach (var order in this._viewModel.OrderList) {
                foreach (var item in order.ProductList) {
                    item.Distribution = string.Empty;
                }
            }
        }

        #region 其他方法
        /// <summary>
        /// Flips the menu item's check mark in code and saves the new value to the config file, so
        /// the choice both changes CustomsCodeMatching on the next channel load and persists for
        /// the next window.
        /// </summary>
        private void IsMatchingCustomsCode_Click(object sender, RoutedEventArgs e) {
            ((MenuItem)sender).IsChecked = !((MenuItem)sender).IsChecked;
            //系统自动匹配海关编码
            _viewModel.IsMatchingCustomsCode = ((MenuItem)sender).IsChecked;
            _viewModel.WriteConfig(_viewModel.IsMatchingCustomsCode);
        }
        #endregion 其他方法

        /// <summary>
        /// Binding source for the window: it holds the editable orders and the channel and option
        /// lists, runs the channel fetch and the submission requests, and raises PropertyChanged
        /// for the wait overlay and the channel list.
        /// </summary>
        private class ViewModel : INotifyPropertyChanged {
            #region 构造函数
            public ViewModel(MainWindow owner, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company) {
                this._owner = owner;
                this._datas = datas;
                this._shopType = type;
                this._company = company;
                // Each incoming order is wrapped in an SXOrder in the same order; the original
                // stays reachable through Source, where a successful submit stores its result.
                SXOrder[] Orderdatys = new SXOrder[_datas.Count];
                for (var i = 0; i < Orderdatys.Length; i++) {
                    Orderdatys[i] = new SXOrder(this._datas[i]);
                }
                // The last chosen option is saved under the company name plus "dh"; anything but
                // exactly one saved value falls back to the option whose Value is "0".
                var _type = Common.Read(_company.ToString() + "dh");
                if (_type == null || _type.Length != 1) {
                    MyType = MyTypes.FirstOrDefault(s => s.Value == "0");
                } else {
                    // int.Parse throws FormatException if the saved text is not an integer; a
                    // number with no matching option leaves MyType null.
                    int lastIndex = int.Parse(_type[0]);
                    MyType = MyTypes.FirstOrDefault(s => s.Value == lastIndex.ToString());
                }




                this.OrderList = new ObservableCollection<SXOrder>(Orderdatys);
                // The customs matching setting lives in a text file inside the platform's settings
                // folder, so it is shared by all windows of one shop type.
                configUrl = Path.Combine(OnlineShop.GetPlatformSettingPath(_shopType), "IsMatchingCustomsCode.txt");
                ReadConfig();
                // The channel fetch is delayed until the window has loaded, so the wait overlay
                // and any error box appear over a visible window.
                _owner.Loaded += _owner_Loaded;
            }
            #endregion 构造函数

            #region 事件

            /// <summary>
            /// Constructor inputs kept for later calls: the shop type and company pick the mapping
            /// data, the submit address and the config path, and the owner is needed to close the
            /// window and own dialogs.
            /// </summary>
            private ReadOnlyCollection<LogisticsOrder2> _datas;
            private ShopType _shopType;
            private MainWindow _owner;
            private LogisticsCompany _company;


            #endregion 事件

            #region 私有方法
            /// <summary>
            /// Fetches the channel list: posts the account JSON to the "searchStartChannel" address
            /// and turns each returnDatas entry into an SXPostType of its cnname and code. A
            /// non-success status throws with the service message, and any failure, including a
            /// missing account, is rethrown as a plain Exception carrying only the message, which
            /// GetLogisticsWayCallback shows.
            /// </summary>
            List<SXPostType> GetCurrency() {
                try {
                    using (WebClient client = new WebClient()) {
                        List<SXPostType> Currency = new List<SXPostType>();
                        client.Headers["SOAPAction"] = "";
                        client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                        string[] account = Common.GetAccount(0);
                        if (account == null) {
                            throw new Exception("账号信息不能为空!");
                        }
                        string postdata = GetPostType(account);
                        var r = JObject.Parse(Encoding.UTF8.GetString(client.UploadData(string.Format(Common.GetSubmitUri(this._company), "searchStartChannel"), Encoding.UTF8.GetBytes(postdata))));
                        if (r["statusCode"].Value<string>() == "success") {
                            foreach (var item in r["returnDatas"].Value<JArray>()) {
                                Currency.Add(new SXPostType(item.Value<string>("cnname"), item.Value<string>("code")));
                            }
                            return Currency;
                        } else {
                            throw new Exception(r["message"].Value<string>());
                        }
                    }
                } catch (Exception ex) {
                    throw new Exception(ex.Message);
                }
            }

            /// <summary>
            /// Serialises the account as {"security":{"username":...,"password":...}}; strs needs
            /// at least two elements, user name first.
            /// </summary>
            public string GetPostType(string[] strs) {
                var Obj = new { security = new {
                        username=strs[0], password=strs[1]}
                };
          return  Newtonsoft.Json.JsonConvert.SerializeObject(Obj);
            }

            public List<SXPostType> PostTypes {
                get;
                set;
            }
            private void _owner_Loaded(object sender, RoutedEventArgs e) {
                // Shows the wait overlay before the fetch starts; the callback hides it on both
                // success and failure.
                this.IsWaiting = true;
                this.WaitMessage = "正在获取物流渠道信息……";
                ThreadProxy.Execute(() => {
                    return GetCurrency();
                }, GetLogisticsWayCallback, null);
            }

            /// <summary>
            /// Runs when the channel fetch ends. On failure it shows the message and leaves
            /// PostTypeList null, which makes MappingShippingWay return early. On success it
            /// publishes the list, maps each order's shipping method, and opens the customs code
            /// dialog only when that setting is on.
            /// </summary>
            private void GetLogisticsWayCallback(ThreadProxyCallbackResult result) {
                this.IsWaiting = false;
                if (result.HasError) {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                this.PostTypeList = new ReadOnlyCollection<SXPostType>(result.Result as List<SXPostType>);
                MappingShippingWay();
                if (IsMatchingCustomsCode) {
                    CustomsCodeMatching();
                }
            }
            #endregion 私有方法

            private EPackType[] ePackTypes;


            /// <summary>
            /// Cached on first read from SXOrder.EpackTypes, so later reads return the same array.
            /// </summary>
            public EPackType[] EPackTypes {
                get {
                    if (ePackTypes == null) {
                        ePackTypes = SXOrder.EpackTypes;
                    }
                    return ePackTypes;
                }
            }
            public List<SXPostType> MyTypes {
                get {

                    return SXOrder.MyTypes;
                }

            }

            public List<SXPostType> PackageTypes {
                get {
                    return SXOrder.PackageTypes;
                }
            }
            public List<SXPostType> GoodsTypes {
                get {
                    return SXOrder.GoodsTypes;
                }
            }
            public List<SXPostType> Batterys {
                get {
                    return SXOrder.Batterys;
                }
            }

            private JSON.GTA.Logistics.BelbeDex.Entity.SXPostType myType;
            /// <summary>
            /// Changing the selection saves its Value under the company key read back in the
            /// constructor; setting the same value again saves nothing.
            /// </summary>
            public SXPostType MyType {
                get {
                    return myType;
                }
                set {
                    if (myType != value) {
                        myType = value;
                        OnPropertyChanged("SXPostType");
                        // value.Value is read without a null check, so assigning null here throws
                        // NullReferenceException.
                        Common.Save(_company.ToString() + "dh", new string[] {
                                        value.Value
                        });
                    }
                }
            }


            /// <summary>
            /// 自动匹配物流方式
            /// </summary>
            public void MappingShippingWay() {
                // Only the distinct shop shipping methods are sent for mapping. Each order then
                // takes the channel whose Name equals the mapped result, or null if no channel has
                // that name. An order without a shipping method (none recorded) is not mapped.
                var shippingWays = this.OrderList.Select(o => o.Source.OldLogistics.ShippingWay).Where(w => w != null).Distinct().ToArray();
                // Before the channels have loaded, or when loading failed, there is nothing to map
                // onto, and the saved mapping is left as it is.
                if (this.PostTypeList == null) {
                    return;
                }
                // Channels are matched by display Name, so mapping results must use the same names
                // that the channel fetch produced.
                var shippingChannels = this.PostTypeList.Select(o => o.Name).ToArray();
                var mappingResults = new LogisticsHelper().Mapping(this._shopType, this._company, shippingWays, shippingChannels, true);
                if (mappingResults != null) {
                    foreach (var item in OrderList) {
                        string type;
                        // Orders whose shipping method has no entry in the mapping result keep
                        // their current PostType; for example, if only "A" was mapped, orders with
                        // method "B" stay unchanged.
                        if (item.Source.OldLogistics.ShippingWay != null && mappingResults.TryGetValue(item.Source.OldLogistics.ShippingWay, out type)) {
                            item.PostType = PostTypeList.FirstOrDefault(o => o.Name == type);
                        }
                    }
                }
            }


            List<SXPostType> prePaymentOfVats;
            /// <summary>
            /// Cached on first read from the static list on SXOrder.
            /// </summary>
            public List<SXPostType> PrePaymentOfVats {
                get {
                    if (prePaymentOfVats == null) {
                        prePaymentOfVats = JSON.GTA.Logistics.BelbeDex.Entity.SXOrder.PrePaymentOfVats;
                    }
                    return prePaymentOfVats;
                }
            }


            #region INotifyPropertyChanged
            /// <summary>
            /// The delegate is stored in an explicit field so OnPropertyChanged can invoke it;
            /// NonSerialized keeps listeners out of serialisation.
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            /// <summary>
            /// 属性更改之后发生
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged {
                add {
                    this.
                      _propertyChanged += value;
                }
                remove {
                    this._propertyChanged -= value;
                }
            }

            /// <summary>
            /// 触发属性发生改变时的事件
            /// </summary>
            /// <param name="propertyName">属性名称</param>
            protected virtual void OnPropertyChanged(string propertyName) {
                // With no listener attached the field is null and nothing is raised.
                if (this._propertyChanged != null) {
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion INotifyPropertyChanged

            #region UI属性
            /// <summary>
            /// 是否正在加载结果
            /// </summary>
            public bool IsWaiting {
                get {
                    return this._isWaiting;
                }
                private set {
                    if (this._isWaiting != value) {
                        this._isWaiting = value;
                        this.OnPropertyChanged("IsWaiting");
                    }
                }
            }

            /// <summary>
            /// 等待页面显示的信息
            /// </summary>
            public string WaitMessage {
                get {
                    return this._waitMessage;
                }
                set {
                    if (this._waitMessage != value) {
                        this._waitMessage = value;
                        this.OnPropertyChanged("WaitMessage");
                    }
                }
            }

            /// <summary>
            /// 获取报关数据列表
            /// </summary>
            public ObservableCollection<SXOrder> OrderList {
                get;
                private set;
            }


            /// <summary>
            /// 获取物流渠道列表
            /// </summary>
            public ReadOnlyCollection<SXPostType> PostTypeList {
                // Null until the channel fetch succeeds; the per-order channel choices and
                // MappingShippingWay depend on it.
                get {
                    return this._postTypeList;
                }
                set {
                    if (this._postTypeList != value) {
                        this._postTypeList = value;
                        this.OnPropertyChanged("PostTypeList");
                    }
                }
            }

            bool _isWaiting = false;//是否正在等待内部方法执行完毕
            string _waitMessage = string.Empty;//当正在等待内部方法执行完毕时，界面上会显示该属性的值
            ReadOnlyCollection<SXPostType> _postTypeList;
            #endregion UI属性

            #region 公共方法和属性
            /// <summary>
            /// Resets every order, submitted ones included, then reapplies the automatic channel
            /// mapping on top of the reset values.
            /// </summary>
            internal void RessetAll() {
                foreach (var item in OrderList) {
                    Reset(item);
                }
                MappingShippingWay();
            }

            internal void Reset(SXOrder item) {
                item.Reset();
            }

            internal void RemoveSubmited() {
                // Snapshot taken with ToArray so items can be removed from OrderList while looping
                // over it.
                var submitedItems = OrderList.Where(o => o.IsSubmitted).ToArray();
                // When every order is submitted (an empty list counts too, as 0 equals 0), the
                // user chooses between closing the window with DialogResult true and just clearing
                // the list.
                if (OrderList.Count == submitedItems.Length) {
                    if (MessageBoxHelper.ConfirmYesNo(Lang.AllSubmittedIsCloseWindow)) {//当前所有报关申报都已提交完毕，是否关闭申报页面？
                        this._owner.DialogResult = true;
                    } else {
                        OrderList.Clear();
                    }
                } else {
                    foreach (var item in submitedItems) {
                        Remove(item);
                    }
                }
            }

            internal void Remove(SXOrder item) {
                OrderList.Remove(item);
            }

            internal void SubmitAll() {
                // Only unsubmitted orders are sent; if none are left, SubmitSelect shows the
                // nothing-to-submit message.
                SubmitSelect(OrderList.Where(o => !o.IsSubmitted).ToArray());
            }

            internal void Submit(SXOrder item) {
                SubmitSelect(new SXOrder[] { item });
            }

            internal void SubmitSelect(params SXOrder[] orderList) {
                if (orderList != null && orderList.Length > 0) {
                    // The array is passed both as the work argument and as the callback tag, so a
                    // retry after login can resend the same orders.
                    ThreadProxy.Execute((o) => {
                        return submitSelect(o);
                    }, orderList, o => SubmitedCallback(o), orderList);
                } else {
                    MessageBoxHelper.ShowMessage(Lang.NotCanSubmitOrder);//当前没有可提交的申报信息
                }
            }

            /// <summary>
            /// An UnlicensedException offers a new login and resubmits the same orders if it
            /// succeeds; declining shows nothing more. Other errors are shown as a message. On
            /// success, the removal prompt appears only when at least one order went through.
            /// </summary>
            private void SubmitedCallback(ThreadProxyCallbackResult callbackResult) {
                if (callbackResult.HasError) {
                    if (callbackResult.Error is UnlicensedException) {
                        if (MessageBoxHelper.ConfirmYesNo("用户Id或密码有误，是否请重新输入？", null) && Login.ShowDialog(this._owner)) {
                            SubmitSelect(callbackResult.Tag as SXOrder[]);
                            return;
                        }
                    } else {
                        MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
                        return;
                    }
                } else {
                    if ((bool)callbackResult.Result && MessageBoxHelper.ConfirmYesNo(Lang.IsRemoveSubmitted)) {//申报提交完毕，是否移除已提交的项目？
                        RemoveSubmited();
                    }
                }
            }

            /// <summary>
            /// Submits orders one after another and returns true if any one of them succeeded;
            /// per-order failures are written to each item's ErrorMessage rather than thrown.
            /// </summary>
            private bool submitSelect(SXOrder[] items) {
                this.IsWaiting = true;
                bool submitSomeSuccess = false;
                try {
                    for (int i = 0; i < items.Length; i++) {
                        // The progress value is the fraction of orders already processed: with 4
                        // orders it shows 0, 0.25, 0.5 and 0.75 before each request.
                        this.WaitMessage = string.Format(Formats.SubmittingOrder, i * 1d / items.Length);
                        if (submitSingle(items[i])) {
                            submitSomeSuccess = true;
                        }
                    }
                } finally {
                    this.WaitMessage = string.Empty;
                    this.IsWaiting = false;
                }
                return submitSomeSuccess;
            }

            /// <summary>
            /// Submits one order and returns whether the service accepted it. Validation text from
            /// item.Error blocks the request and is shown as the item's error; otherwise every
            /// failure, local or remote, ends in the catch and becomes ErrorMessage.
            /// </summary>
            private bool submitSingle(SXOrder item) {
                var waybillerror= item.Error;
                if (string.IsNullOrWhiteSpace(waybillerror)) {

                    try {
                        using (WebClient client = new WebClient()) {
                            item.ErrorMessage = string.Empty;
                            client.Headers[HttpRequestHeader.ContentType] = "text/json; charset=utf-8";
                            client.Headers["SOAPAction"] = "";
                            string[] account = Common.GetAccount(0);
                            if (account == null) {
                                throw new Exception("账号信息不能为空!");
                            }
                            Regex rgx = new Regex("[\u4e00-\u9fa5]");
                            if (!string.IsNullOrWhiteSpace(item.TrackNum) && rgx.IsMatch(item.TrackNum)) {
                                item.ErrorMessage = "运单号不能含有汉字";
                                return false;
                            }
                            string postdata = CreateData(item, account);
                            // Unlike the channel fetch, this call names POST explicitly; the body
                            // is the indented JSON from CreateData sent to the "createOrder"
                            // address.
                            var r = JObject.Parse(Encoding.UTF8.GetString(client.UploadData(string.Format(Common.GetSubmitUri(this._company), "createOrder"), "POST", Encoding.UTF8.GetBytes(postdata))));
                            var result = r["returnDatas"].Value<JArray>();
                            if (r["statusCode"].Value<string>() == "success") {
                                // Only the first entry decides the result: success returns at once
                                // and any other status throws, so later entries are never read.
                                foreach (var rs in result) {
                                    if (rs.Value<string>("statusCode") == "success") {
                                        string trackNum = rs.Value<string>("trackNumber");
                                        string Corpid = rs.Value<string>("corpBillid");
                                        double totalValue = 0;
                                        foreach (var detail in item.ProductList) {
                                            // The declared value is the sum of unit price times
                                            // quantity, for example 3 at 2.5 plus 1 at 4 gives
                                            // 11.5.
                                            totalValue += detail.UnitPrice * detail.Num;
                                        }
                                        // The returned tracking number, the channel name, the
                                        // value total and the corpBillid are stored on the source
                                        // order; this is what a caller reads back after the dialog
                                        // closes.
                                        item.Source.NewLogistics = new LogisticsResult2(trackNum, item.PostType.Name, totalValue, weight: null, extendedField1: Corpid);
                                        item.ErrorMessage = string.Empty;
                                        item.IsSubmitted = true;
                                        return true;
                                    } else {
                                        throw new Exception(rs.Value<string>("message"));
                                    }
                                }
                            } else {
                                // On a failed overall status, the message of the first returnDatas
                                // entry becomes the exception text.
                                throw new Exception(r["returnDatas"][0]["message"].Value<string>());
                            }
                            // Reached only when the overall status is success but returnDatas is
                            // empty; the order stays unsubmitted with an empty error message.
                            return false;
                        }
                    } catch (Exception ex) {
                        item.ErrorMessage = ex.Message;
                        return false;
                    }
                } else {
                    item.ErrorMessage = waybillerror;
                    return false;
                }
            }
            #region 提交
            /// <summary>
            /// Builds the createOrder body: the account under security, a fixed channelCode of "1",
            /// and one logistics_detail entry holding the order, receiver, product lines and a
            /// single cargo. Null values are dropped from the JSON, so unset optional choices such
            /// as PackageType are omitted instead of sent as null.
            /// </summary>
            private string CreateData(SXOrder order, string[] strs) {
                ArrayList products = new ArrayList();
                double totalweight = 0, totalvalue = 0;
                foreach (SXOrderProduct item in order.ProductList) {
                    // Totals use weight times quantity per line, for example 0.2 kg times 3 plus
                    // 0.5 kg times 1 gives 1.1 kg.
                    totalweight = totalweight + Convert.ToDouble(item.Weight) * item.Num;
                    totalvalue = totalvalue + (double)(item.UnitPrice) * item.Num;
                    var xa = new {
                        ItemCode = item.ItemCode,
                        CNName = item.PkgCnName,
                        PkgEnName = item.PkgEnName,
                        Price = item.UnitPrice, //货值
                        Weight = item.Weight,//重量
                        Number = item.Num,//数量
                        GoodsNo = item.Unit.Value,//海关单位
                        unit = "PCS",//单位名称
                        ProductLink = item.ProductLink,
                        ProductUrl =item.ProductUrl,
                        HaikwanCode = item.HaikwanCode,
                        Distribution = item.Distribution
                    };
                    products.Add(xa);
                }


                var security = new
                {
                    username = strs[0],
                    password = strs[1]
                };
                string channelCode = "1";
                ArrayList logistics_detail = new ArrayList();
               

                logistics_detail.Add(new {
                    Corpid = order.CustomerOrderNo,
                    expressno = order.TrackNum,
                    mailno = order.PostType.Value,
                    destCountry = order.Country,
                    Higoprodtype = order.PackageType?.Value,
                    itemtype = order.GoodsType?.Value,
                    totalWeight = totalweight,
                    TotalValue = totalvalue,
                    pieces = "1",
                    vatnumber = order.Vatnumber,
                    paymentvat = order.PrePaymentOfVat?.Value,
                    receiver = new
                    {
                        name = order.ReceiverName,
                        company = order.CompanyName,
                        addr1 = order.Address1,
                        addr2 = order.Address2,
                        phone = order.Phone,
                        tel = order.Tel,
                        province = order.State,
                        city = order.City,
                        zipcode = order.Zip,
                        mobile = order.Email,
                        contaxno= order.Reccontaxno                       
                    },
                    products = products,
                    cargos = new ArrayList() { new { weight = totalweight, count = "1",long_bak=order.Length,width_bak=order.Width,height_bak=order.Height } }
                });

                var postdata = new
                {
                    security = security,
                    channelCode = channelCode,
                    logistics_detail = logistics_detail
                };
                return Newtonsoft.Json.JsonConvert.SerializeObject(postdata, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });

            }
            #endregion 提交
            /// <summary>
            /// 海关编码匹配，系统自动给报关品名填写海关编码
            /// </summary>
            public void CustomsCodeMatching() {

                List<string> productNames = new List<string>();

                foreach (var order in OrderList) {
                    productNames.AddRange(order.ProductList.Select(o => o.PkgCnName));
                }
                var recommendedAmountWindow = new CustomsCodeMatching(productNames.Distinct().ToArray(), this._shopType);
                var result = recommendedAmountWindow.ShowDialog();
                if (result == true) {
                    // The saved setting is read again after the dialog closes, so
                    // IsMatchingCustomsCode follows whatever is now in the file.
                    ReadConfig();
                    var dataViewModel = recommendedAmountWindow.DataContext as CustomsCodeMatching.CustomsCodeMatchingViewModels;

                    //数据不为空
                    if (dataViewModel.Data.IsEmptyAndGreaterThanZero()) {
                        foreach (var order in OrderList) {
                            foreach (var containProduct in order.ProductList) {

                                //配置匹配海关编码
                                containProduct.HaikwanCode = dataViewModel.Data.FirstOrDefault(o => o.ProductNameCn == containProduct?.PkgCnName)?.SelectedHsCodeData?.Value;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Set from the config file in the constructor and after the matching dialog, and from
            /// the menu toggle; GetLogisticsWayCallback reads it to decide whether the matching
            /// dialog opens.
            /// </summary>
            public bool IsMatchingCustomsCode { get; set; }

            string configUrl;

            /// <summary>
            /// A missing file turns matching on; text that is not "True" or "False" leaves the
            /// current value unchanged, and read errors are ignored.
            /// </summary>
            public void ReadConfig() {
                try {
                    if (!File.Exists(configUrl)) {
                        IsMatchingCustomsCode = true;
                        return;
                    }
                    bool isOut;
                    if (bool.TryParse(File.ReadAllText(configUrl), out isOut)) {
                        IsMatchingCustomsCode = isOut;
                    }

                } catch (Exception) {


                }
            }
            /// <summary>
            /// Stores "True" or "False" so ReadConfig can parse it back; write errors are ignored
            /// and the in-memory value stays as it is.
            /// </summary>
            public void WriteConfig(bool isRemind = false) {
                try {
                    File.WriteAllText(configUrl, isRemind.ToString());
                } catch (Exception) {


                }
            }
            #endregion
        }

    }


}
