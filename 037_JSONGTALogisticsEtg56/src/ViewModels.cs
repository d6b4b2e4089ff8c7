/*
 * Builds one Etg56Order per incoming order, loads the company's saved accounts and picks the
 * default one, else the first. After the window first renders, it fetches the ship types for that
 * account. MappingWays uses them to preset each order's ship type from its shop shipping way. A
 * submit validates the order and sends it as a single parcel, then forecasts the same reference
 * number. Only when both calls succeed does it store the tracking result on the source order and
 * mark it submitted. Submit failures go into the order's ErrorMessage instead of being thrown.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.Etg56.Service;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.Etg56
{
    /// <summary>
    /// The order window's model: the orders handed in, the saved accounts, the carrier's ship types
    /// (asked for once the window shows), and the submit of each order as a parcel followed by its
    /// forecast, which gives the tracking number.
    /// </summary>
    public class ViewModels : INotifyPropertyChanged
    {
        private ObservableCollection<LogisticsAccount> _accounts;
        private LogisticsAccount _account;
        private shipType[] _shipTypes;
        /// <summary>
        /// Passed to the mapping lookup in MappingWays.
        /// </summary>
        private readonly ShopType ShopType;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            ShopType = type;
            Orders = new ObservableCollection<Etg56Order>(datas.Select(d => new Etg56Order(d)));
            Accounts = new ObservableCollection<LogisticsAccount>(LogisticsClientHelper.GetAccounts(Helper.Company));
            // With no default account the first one is used. With no accounts Account stays null,
            // which LoadShipTypes skips and submit reports.
            Account = Accounts.FirstOrDefault(a => a.IsDefault) ?? Accounts.FirstOrDefault();
            // The ship types are asked for once the window shows, so a missing account can be asked first.
            createOrder.ContentRendered += (sender, e) => ThreadProxy.Execute(LoadShipTypes, result =>
            {
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);
            });
        }

        public ObservableCollection<Etg56Order> Orders { get; private set; }

        public ObservableCollection<LogisticsAccount> Accounts
        {
            get { return _accounts; }
            // Notifies only when a different object is assigned; assigning the same instance again
            // raises nothing. The other two setters follow the same rule.
            set { if (_accounts != value) { _accounts = value; OnPropertyChanged("Accounts"); } }
        }

        public LogisticsAccount Account
        {
            get { return _account; }
            set { if (_account != value) { _account = value; OnPropertyChanged("Account"); } }
        }

        /// <summary>
        /// The carrier's ship types for the current account.
        /// </summary>
        public shipType[] ShipTypes
        {
            get { return _shipTypes; }
            set { if (_shipTypes != value) { _shipTypes = value; OnPropertyChanged("ShipTypes"); } }
        }

        public void LoadShipTypes()
        {
            if (Account != null)
                ShipTypes = Helper.Create().queryShipType(Account.AccountId, Account.AccountPassword) ?? new shipType[0];
        }

        /// <summary>
        /// Deletes the saved account and hands the same object back for the window to remove.
        /// </summary>
        public LogisticsAccount Delete(LogisticsAccount account)
        {
            // Throws instead of returning false, so the account is handed back only after a
            // successful delete.
            if (!LogisticsClientHelper.DeleteAccount(account.SeqId))
                throw new Exception("删除失败");
            return account;
        }

        /// <summary>
        /// Maps the shop's shipping ways onto the carrier's ship types and gives each order its type.
        /// </summary>
        public void MappingWays()
        {
            if (ShipTypes == null || ShipTypes.Length == 0)
                return;
            // Sends each distinct shop shipping way once, together with the carrier's ship names.
            // The answer is read as a lookup from way to name, and a null answer leaves every
            // order unchanged.
            var result = new LogisticsHelper().Mapping(ShopType, Helper.Company, Orders.Select(o => o.Source.OldLogistics.ShippingWay).Distinct().ToArray(), ShipTypes.Select(s => s.shipName).ToArray(), true);
            if (result == null)
                return;
            foreach (var order in Orders)
            {
                string name;
                // Orders with no shipping way or no mapped name keep their current ship type. A
                // mapped name that matches no ship type sets it to null.
                if (order.Source.OldLogistics.ShippingWay != null && result.TryGetValue(order.Source.OldLogistics.ShippingWay, out name))
                    order.Apmethod = ShipTypes.FirstOrDefault(s => s.shipName == name);
            }
        }

        internal bool Submit(Etg56Order order)
        {
            return submit(order);
        }

        /// <summary>
        /// True when at least one of the orders was taken.
        /// </summary>
        internal bool Submit(Etg56Order[] orders)
        {
            var result = false;
            foreach (var order in orders)
                result |= submit(order);
            return result;
        }

        private bool submit(Etg56Order order)
        {
            // An order that is already submitted is skipped without touching its error message.
            if (order.IsSubmitted)
                return false;
            // The checks run in order: the order's own validation text, then a missing ship type,
            // then a missing account, and the first hit is kept. An order with no Error and no
            // Apmethod gets 请选择运输方式 even when there is no account. A clean order gets null, which
            // clears an earlier message.
            order.ErrorMessage = !string.IsNullOrWhiteSpace(order.Error) ? order.Error : order.Apmethod == null ? "请选择运输方式" : Account == null ? "请先设置账号" : null;
            if (order.ErrorMessage != null)
                return false;
            try
            {
                var client = Helper.Create();
                var added = client.addParcelService(Account.AccountId, Account.AccountPassword, new[] { Parcel(order) });
                // The parcel is sent alone, so the first answer is its result; no answer at all
                // counts as a request failure.
                if (added == null || added.Length == 0)
                {
                    order.ErrorMessage = "请求异常,请重试或联系货代!";
                    return false;
                }
                if (!added[0].success)
                {
                    order.ErrorMessage = Helper.GetErrorMsg(added[0].errorCode) + ":" + added[0].errorMsg;
                    return false;
                }
                // Forecasts by the order's RefNo, the same reference sent in the parcel, and its
                // answer carries the tracking number. If this fails after the add succeeded,
                // IsSubmitted stays false, so a later submit calls addParcelService again.
                var forecast = client.forecastByRefNoService(Account.AccountId, Account.AccountPassword, new[] { order.RefNo });
                if (forecast == null || forecast.Length == 0 || !forecast[0].success)
                {
                    order.ErrorMessage = forecast == null || forecast.Length == 0 ? "请求异常,请重试或联系货代!" : Helper.GetErrorMsg(forecast[0].errorCode) + ":" + forecast[0].errorMsg;
                    return false;
                }
                // Declared value and weight are sums of line value or weight times count. For
                // example, lines of 2×5.00 and 1×3.00 declare 13.00. The reference number is the
                // one the forecast returns, and the ship code is passed last.
                order.Source.NewLogistics = new LogisticsResult2(forecast[0].trackingNo, order.Apmethod.shipName, order.ContainProduct.Sum(p => p.DelcareValue * p.Count), order.ContainProduct.Sum(p => p.Weigth * p.Count), forecast[0].refNo, null, null, null, order.Apmethod.shipCode);
                order.IsSubmitted = true;
                return true;
            }
            catch (Exception ex)
            {
                // Network errors and SOAP faults, which Call throws with the fault text, end up
                // here as the order's message.
                order.ErrorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The order as one parcel: its lines go into the ";"-joined item fields, one entry each.
        /// </summary>
        private static parcel Parcel(Etg56Order order)
        {
            // Taken once, so every joined field lists the lines in the same order.
            var products = order.ContainProduct.ToArray();
            // Item fields join one entry per line with ';'. Take lines (SKU A, name Cup, count 2,
            // weight 0.25, value 3.5) and (SKU B, name Pen, count 1, weight 0.1, value 1). They
            // give apItemTitle "A(Cup)*2;B(Pen)*1", apweights "0.25;0.1" and apvalues "3.5;1".
            // Weights keep at most three decimals and values two, always with '.' as the
            // separator. apquantity is 1 because the whole order is one parcel.
            return new parcel
            {
                apTdate = DateTime.Now,
                apmethod = order.Apmethod.shipCode,
                apname = order.Apname,
                apaddress = order.Apaddress,
                apdestination = order.Apdestination,
                aptrackingNumber = order.Aptracking,
                apnote = order.Apnote,
                apTel = order.ApTel,
                apTel2 = order.ApTel2,
                zipCode = order.ZipCode,
                refNo = order.RefNo,
                apdescription = order.Apdestination,
                city = order.City,
                province = order.Province,
                address2 = order.Address2,
                taxNumber = order.TaxNumber,
                vatNumber = order.IOSS,
                apItemTitle = string.Join(";", products.Select(p => p.Sku + "(" + p.EnName + ")*" + p.Count)),
                apdescriptions = string.Join(";", products.Select(p => p.CnName)),
                apquantitys = string.Join(";", products.Select(p => p.Count)),
                apweights = string.Join(";", products.Select(p => p.Weigth.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture))),
                apvalues = string.Join(";", products.Select(p => p.DelcareValue.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture))),
                customsArticleNames = string.Join(";", products.Select(p => p.EnName)),
                sku = string.Join(";", products.Select(p => p.Sku)),
                imageUrl = string.Join(";", products.Select(p => p.ImagUrl)),
                hsCodes = string.Join(";", products.Select(p => p.HsCode)),
                apquantity = 1,
            };
        }
    }
}
