/*
 * Holds the state behind the order-creation window for the carrier. The constructor wraps each
 * LogisticsOrder2 in an HYOrder, reads a flag file, and defers loading until the window's Loaded
 * event. On load, after a login check, the shipping methods are fetched on a background call
 * through ThreadProxy. The callback stores them in Channels, preassigns a channel to each order
 * from the mapping of old shipping ways, and can open the customs-code matching dialog. Submitting
 * sends each order with "createorder", then requests its tracking number with "gettrackingnumber"
 * and records the result on the source order. IsWaiting is raised around submissions.
 */
using JSON.GTA.ControlLibrary;
using static JSON.GTA.ControlLibrary.CustomsCodeMatching;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.HY_express
{
    class ViewModels : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only while Submit runs, so the view can show a busy state.
        /// </summary>
        private bool _isWaiting;

        public bool IsWaiting
        {
            get => _isWaiting;
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged(nameof(IsWaiting));
                }
            }
        }

        private string _waitMessage;
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged(nameof(WaitMessage));
                }
            }
        }

        /// <summary>
        /// Keeps subscribers out of binary serialization. The explicit accessors below combine
        /// delegates into this field.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged = Delegate.Combine(_propertyChanged, value) as PropertyChangedEventHandler; }
            remove { _propertyChanged = Delegate.Remove(_propertyChanged, value) as PropertyChangedEventHandler; }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The window, the original orders and the shop platform are kept for mapping shipping
        /// ways, locating the config file and setting DialogResult.
        /// </summary>
        CreateOrder createOrder;
        ReadOnlyCollection<LogisticsOrder2> Source;
        JSON.GTA.API.Contract.ShopType ShopType;

        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, JSON.GTA.API.Contract.ShopType type)
        {
            this.createOrder = createOrder;
            this.Source = datas;
            this.ShopType = type;

            // The HYOrder wrappers keep the order of the source collection. Orders is what the
            // view binds to.
            var list = new List<HYOrder>();
            foreach (var item in datas)
            {
                list.Add(new HYOrder(item));
            }
            Orders = new ObservableCollection<HYOrder>(list);

            // The flag file sits in the platform's settings folder, so each ShopType has its own
            // setting.
            configUrl = System.IO.Path.Combine(Entity.OnlineShop.GetPlatformSettingPath(ShopType), "IsMatchingCustomsCode.txt");
            ReadConfig();

            // The service calls are delayed until the window is loaded, which lets the callback
            // set the window's DialogResult.
            this.createOrder.Loaded += createOrder_Loaded;
        }

        void createOrder_Loaded(object sender, RoutedEventArgs e)
        {
            // When ValidationLogin fails, nothing is fetched, and Channels stays null.
            if (!Helper.ValidationLogin())
            {
                return;
            }
            // GetLogisticsWays runs off the UI thread. Its result or exception reaches
            // GetLogisticsWayCallback.
            ThreadProxy.Execute<List<MyType>>(GetLogisticsWays, GetLogisticsWayCallback, null);
        }

        private void GetLogisticsWayCallback(ThreadProxyCallbackResult obj)
        {
            if (obj.HasError)
            {
                // A licensing failure opens the login window. Any other error is shown as a
                // message, and the order window stays open without channels.
                if (obj.Error is UnlicensedException)
                {
                    LoginWindow.ShowWindow();
                }
                else
                    MessageBoxHelper.ShowDialogMessage(obj.Error.Message, null);
            }
            else
            {
                var list = (List<MyType>)obj.Result;
                // A null list closes the window with a false result, if it is still open.
                if (list == null)
                {
                    if (createOrder.IsOpen())
                        createOrder.DialogResult = false;
                    return;
                }
                // Channels must be set before MappingWays, which reads it.
                Channels = new ObservableCollection<MyType>(list);
                MappingWays();
                // The matching dialog opens only when the flag file is missing or says true.
                if (IsMatchingCustomsCode)
                {
                    CustomsCodeMatching();
                }
            }
        }

        public ObservableCollection<HYOrder> Orders { get; private set; }


        /// <summary>
        /// Sends the distinct old shipping-way names and the available channel names to the shared
        /// mapping helper. The helper returns a lookup from old way to channel name, or null.
        /// </summary>
        public void MappingWays()
        {
            var mappings = new LogisticsHelper().Mapping(ShopType, LogisticsCompany.HYexpress, this.Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), this.Channels.Select(c => c.Name).ToArray(), true);
            if (mappings != null)
                foreach (var order in Orders)
                {
                    // Each order gets the channel whose Name equals the mapped name. With a null
                    // mapping result, the orders keep their current Shipping_method.
                    order.Shipping_method = this.Channels.First(p => p.Name == mappings[order.Source.OldLogistics.ShippingWay]);
                }
        }

        private ObservableCollection<MyType> channels;
        public ObservableCollection<MyType> Channels
        {
            get
            {
                return this.channels;
            }

            set
            {
                if (channels != value)
                {
                    channels = value;
                    this.OnPropertyChanged(nameof(Channels));
                }
            }
        }

        /// <summary>
        /// Calls "getshippingmethod" with empty parameters. Each element of "data" becomes a
        /// MyType, with cnname as Name and code as Value.
        /// </summary>
        private List<MyType> GetLogisticsWays()
        {
            var cusPas = Helper.GetCusPas();
            string response = Helper.ExecMethod(cusPas[0], cusPas[1], "getshippingmethod", "");
            var res = JObject.Parse(response);
            if (string.Compare(res["success"].Value<string>(), "1") == 0)
            {
                List<MyType> logisticsWays = new List<MyType>();
                foreach (JObject Channel in res["data"].Value<JArray>())
                {
                    logisticsWays.Add(new MyType
                    {
                        Name = Channel["cnname"].Value<string>(),
                        Value = Channel["code"].Value<string>()
                    });
                }
                return logisticsWays;
            }
            // The exception text is "cnmessage" when present, otherwise the raw response. The
            // callback displays it.
            throw new Exception(res.Value<string>("cnmessage") ?? response);
        }

        /// <summary>
        /// Exposes the static option tables on HYOrder so the view can bind to them through this
        /// view model.
        /// </summary>
        public Dictionary<int, string> Mail_cargo_types
        {
            get { return HYOrder.Mail_cargo_types; }
        }
        public Dictionary<string, string> Cargotypes
        {
            get { return HYOrder.Cargotypes; }
        }


        public Dictionary<string, string> PrepaymentOfVats
        {
            get { return HYOrder.PrepaymentOfVats; }
        }

        public SendAddressInfo Address
        {
            get;
            private set;
        }


        /// <summary>
        /// Replaces Address with a new instance each time. Without a default address for the
        /// current shop, every field is null. The company field is never filled from the default
        /// address.
        /// </summary>
        public void GetAddress()
        {
            var defaultAddress = BLL.AddresserBLL.EnsureInstance().GetShopDefaultAddress(AppContext.CurrentShop);
            Address = new SendAddressInfo();
            if (defaultAddress != null)
            {
                Address.SendCity = defaultAddress.City;
                Address.SendAddress = defaultAddress.Address;
                Address.SendContact = defaultAddress.Name;
                Address.SendCountry = defaultAddress.Country;
                Address.SendPostCode = defaultAddress.Zip;
                Address.SendProvince = defaultAddress.Province;
                Address.SendTel = defaultAddress.Tel;
                Address.SendMobile = defaultAddress.Mobile;
            }

        }

        /// <summary>
        /// IsWaiting is set around a synchronous call, so both changes happen on the caller's
        /// thread.
        /// </summary>
        internal bool Submit(HYOrder order)
        {
            IsWaiting = true;
            var submitted = this.submit(order);
            IsWaiting = false;
            return submitted;
        }

        private bool submit(HYOrder order)
        {
            // If the sender file still does not exist after the dialog, this empty instance is
            // used, and every shipper field is null.
            SendAddressInfo sendInfo = new SendAddressInfo();
            // Without a saved sender file the dialog is shown, and the address is read back
            // once the dialog has saved it.
            if (!File.Exists(Helper.SaveUrl))
            {
                MessageBoxHelper.ShowMessage("寄件人地址为空,请填写！");
                AddressInfo.ShowDialog(null, null, "填写寄件人地址");
            }
            if (File.Exists(Helper.SaveUrl))
            {
                sendInfo = Helper.ReadAddess();
            }
            var cusPas = Helper.GetCusPas();

            var invoices = new List<InvoiceInfo>();
            // Sum of UnitPrice × Quantity over all products. For example, 5.0 × 2 plus 3.0 × 1
            // gives 13.0. This figure goes into NewLogistics, while each invoice line declares
            // DeclareValue as its unit charge.
            var goodsValue = 0.0;
            foreach (var product in order.ContainProduct)
            {
                goodsValue += (product.UnitPrice * product.Quantity);
                invoices.Add(new InvoiceInfo
                {
                    sku = product.SkuCode,
                    invoice_enname = product.CustomsTitleEn,
                    invoice_cnname = product.CustomsTitleCn,
                    invoice_quantity = product.Quantity.ToString(),
                    invoice_unitcharge = product.DeclareValue.ToString(),
                    invoice_material = product.Material,
                    unit_code = product.Unit.Value,
                    hs_code = product.CustomsHsCode,
                    invoice_note = product.Remark,
                    invoice_url = ""
                });
            }

            List<ExtraServiceInfo> extra_services = null;
            // Only EU orders carry an extra service: the selected PrepaymentOfVat key as the code
            // and IossNum as the value. Other orders send null.
            if (order.IsEu)
            {
                extra_services = new List<ExtraServiceInfo>
                {
                    new ExtraServiceInfo{
                        extra_servicecode= order.PrepaymentOfVat.Key.ToString(),
                        extra_servicevalue=order.IossNum
                    }
                };
            }

            // Pieces are always "1" and the shipper country is always "CN". The service-side
            // channel is the selected channel's Value code, or null when no channel is chosen.
            var model = new OrderInfo
            {
                reference_no = order.Reference_no,
                shipping_method = order.Shipping_method?.Value,
                shipping_method_no = order.TrackNum,
                order_weight = order.Order_weight.ToString(),
                order_pieces = "1",
                mail_cargo_type = order.Mail_cargo_type.Key.ToString(),
                cargotype = order.Cargotype.Key.ToString(),
                return_sign = "",
                buyer_id = "",
                order_info = order.Order_info,
                shipper = new ShipperInfo
                {
                    shipper_name = sendInfo.SendContact,
                    shipper_company = sendInfo.SendCompany,
                    shipper_countrycode = "CN",
                    shipper_street = sendInfo.SendAddress,
                    shipper_city = sendInfo.SendCity,
                    shipper_province = sendInfo.SendProvince,
                    shipper_areacode = "",
                    shipper_postcode = sendInfo.SendPostCode,
                    shipper_telephone = sendInfo.SendTel,
                    shipper_mobile = sendInfo.SendMobile,
                    shipper_email = "",
                    shipper_fax = "",
                },
                consignee = new ConsigneeInfo
                {
                    consignee_name = order.Consignee_name,
                    consignee_company = "",
                    consignee_countrycode = order.Consignee_countrycode,
                    consignee_street = order.Consignee_street,
                    consignee_city = order.Consignee_city,
                    consignee_province = order.Consignee_province,
                    consignee_areacode = "",
                    consignee_postcode = order.Consignee_postcode,
                    consignee_telephone = order.Consignee_telephone,
                    consignee_mobile = order.Consignee_mobile,
                    consignee_email = order.Consignee_email,
                    consignee_fax = "",
                    consignee_certificatetype = "",
                    consignee_certificatecode = "",
                    consignee_credentials_period = ""
                },
                invoice = invoices,
                extra_service = extra_services
            };
            string json = Helper.ObjectToJson(model);
            try
            {
                // Both service calls and the JSON parsing run inside the try, so any exception
                // becomes the order's ErrorMessage.
                var res = JObject.Parse(Helper.ExecMethod(cusPas[0], cusPas[1], "createorder", json));
                if (string.Compare(res["success"].Value<string>(), "1") == 0)
                {
                    // The parameter is built by concatenation. Reference "A1" gives
                    // {"reference_no":"A1"}.
                    res = JObject.Parse(Helper.ExecMethod(cusPas[0], cusPas[1], "gettrackingnumber", "{\"reference_no\":\"" + order.Reference_no + "\"}"));
                    if (string.Compare(res["success"].Value<string>(), "1") == 0)
                    {
                        string TrackNum = res["data"].Value<JObject>()["shipping_method_no"].Value<string>();
                        // Stores the tracking number, the channel's display name, the computed
                        // goods value and the weight on the source order. IsSubmitted then marks
                        // the wrapper as done.
                        order.Source.NewLogistics = new LogisticsResult2(TrackNum, order.Shipping_method.Name, goodsValue, (double)order.Order_weight);
                        order.IsSubmitted = true;
                        return true;
                    }
                    else
                    {
                        // The order was created but no tracking number came back. The order stays
                        // unsubmitted, with the service's message.
                        order.ErrorMessage = res["cnmessage"].Value<string>();
                    }
                }
                else
                {
                    order.ErrorMessage = res["cnmessage"].Value<string>();
                }
            }
            catch (Exception ex)
            {
                order.ErrorMessage = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Orders are sent one after another on the calling thread, with IsWaiting raised for the
        /// whole batch.
        /// </summary>
        internal bool Submit(HYOrder[] orders)
        {
            bool submitted = false;
            IsWaiting = true;
            foreach (var order in orders)
            {
                // Every order is attempted even after a failure, and submitted keeps only the last
                // order's result. Per-order outcomes are kept in IsSubmitted and ErrorMessage.
                submitted = this.submit(order);
            }
            IsWaiting = false;
            return submitted;
        }

        /// <summary>
        /// Gathers the Chinese customs titles of all products across all orders, without
        /// duplicates, and lets the user pick an HS code for each in a dialog.
        /// </summary>
        public void CustomsCodeMatching()
        {
            List<string> productNames = new List<string>();
            foreach (var item in Orders)
            {
                productNames.AddRange(item.ContainProduct.Select(o => o.CustomsTitleCn));
            }
            var customsCodeMatching = new CustomsCodeMatching(productNames.Distinct().ToArray(), ShopType);
            if (customsCodeMatching.ShowDialog() == true)
            {
                // Re-reads the flag file after the dialog is confirmed, so IsMatchingCustomsCode
                // follows whatever is in the file by then.
                ReadConfig();

                var datacontext = customsCodeMatching.DataContext as CustomsCodeMatchingViewModels;
                // Codes are copied only when Data passes IsEmptyAndGreaterThanZero.
                if (datacontext.Data.IsEmptyAndGreaterThanZero())
                {
                    foreach (var order in Orders)
                    {
                        foreach (var containProduct in order.ContainProduct)
                        {
                            // Matching is by the Chinese customs title. A product with no matching
                            // entry or no selected code gets a null CustomsHsCode, overwriting any
                            // earlier value.
                            containProduct.CustomsHsCode = datacontext.Data.FirstOrDefault(o => o.ProductNameCn == containProduct?.CustomsTitleCn)?.SelectedHsCodeData?.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the matching dialog opens after the channels load. ReadConfig sets it.
        /// </summary>
        public bool IsMatchingCustomsCode { get; set; }

        string configUrl;
        /// <summary>
        /// A missing file gives true. A file containing "False", in any letter case, gives false.
        /// Unparsable text, or an exception while reading, leaves the current value; on first use
        /// that is false.
        /// </summary>
        public void ReadConfig()
        {
            try
            {
                if (!File.Exists(configUrl))
                {
                    this.IsMatchingCustomsCode = true;
                }
                else
                {
                    if (bool.TryParse(System.IO.File.ReadAllText(configUrl), out bool data))
                    {
                        this.IsMatchingCustomsCode = data;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Writes "True" or "False", which ReadConfig reads back. Write errors are ignored, and the
        /// old file content stays as it was.
        /// </summary>
        public void WriteConfig(bool isRemind = false)
        {
            try
            {
                System.IO.File.WriteAllText(configUrl, isRemind.ToString());
            }
            catch (Exception ex)
            {
            }
        }
    }
}
