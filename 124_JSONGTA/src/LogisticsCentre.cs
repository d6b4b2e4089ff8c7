using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.LogisticsNew.Model;

namespace JSON.GTA
{
    /// <summary>
    /// What the logistics centre's windows get from the start: the current shop's orders awaiting
    /// shipment (ShopOrders) as its submit window's orders, their buyers' shipping ways to map onto
    /// channels, and the parcels submitted there for its print window.
    /// </summary>
    public static class LogisticsCentre
    {
        /// <summary>The parcels the submit window sent in this run, waiting for their labels.</summary>
        public static readonly List<PrintManagerModel> Submitted = new List<PrintManagerModel>();

        public static List<LogisticsOrderInfo> SubmitOrders(IEnumerable<LogisticsOrder2> orders)
        {
            return orders.Select(o =>
            {
                long tradeOrderId;
                long.TryParse(o.Number, out tradeOrderId);
                var r = o.Receiver ?? new Receiver();
                return (LogisticsOrderInfo)new NewLogisticsOrderInfo(o.CurrentShop, o.OldLogistics?.ShippingWay, o.OldLogistics?.ShippingWay, OrderMarkType.None)
                {
                    Source = o,
                    PackageId = o.Number,
                    TradeOrderId = tradeOrderId,
                    Remark = o.Remark,
                    TaxId = o.DutyCpf,
                    IOSSTax = o.IossNum,
                    Receiver = new Addresser
                    {
                        Name = r.Name, Company = r.CompanyName, Country = r.Country?.Code, CountryName = r.Country?.NameEN,
                        Province = r.Province ?? r.State, City = r.City, County = r.County, StreetAddress = r.StreetAddress ?? r.Street,
                        StreetAddress2 = r.StreetAddress2, HouseNumber = r.HouseNumber, Postcode = r.Postcode,
                        Phone = r.Phone ?? r.Tel, Mobile = r.Mobile, Fax = r.Fax, Email = r.Email
                    },
                    DeclareProducts = new ObservableCollection<LogisticsOrderProduct>((o.Products ?? new List<LogisticsProduct2>()).Select(p => new LogisticsOrderProduct
                    {
                        OwerOrder = p.OrderId, StoreCode = p.SkuCode, Title = p.Title, Properties = p.SkuProperties, LinkUrl = p.ProductUrl,
                        ImageUrl = p.ImageUri, ProductNum = p.Quantity, Uint = p.Unit, ProductDeclareAmount = p.DeclareValue ?? p.UnitPrice,
                        ProductDeclareTotalAmount = (p.DeclareValue ?? p.UnitPrice) * p.Quantity, ProductWeight = p.DeclareWeight ?? 0,
                        CategoryCnDesc = p.TradeNameCn ?? o.TradeNameCN, CategoryEnDesc = p.TradeNameEn ?? o.TradeName, HsCode = p.HsCode, Remark = p.Remark
                    }))
                };
            }).ToList();
        }

        /// <summary>The buyers' shipping ways of the orders, one line each, to be mapped onto the centre's channels.</summary>
        public static List<LogisticsMappingModel> ShippingWays(IEnumerable<LogisticsOrder2> orders, ShopType shopType)
        {
            return orders.Select(o => o.OldLogistics?.ShippingWay).Where(w => !string.IsNullOrWhiteSpace(w)).Distinct()
                .Select(w => new LogisticsMappingModel { ShopType = shopType, SourceLogisticsCode = w, SourceLogisticsName = w }).ToList();
        }

        /// <summary>Keeps the submitted orders' parcels for the print window, as their channel and account print them.</summary>
        public static void KeepSubmitted(IEnumerable<LogisticsOrderInfo> orders)
        {
            Submitted.AddRange(orders.Where(o => o.Result != null && !Submitted.Any(s => s.PackageId == o.PackageId)).Select(o => new PrintManagerModel
            {
                PackageId = o.PackageId, OnlineOrderId = o.TradeOrderId.ToString(), LogisticsInnerNo = o.Result.InsideNo, Shop = o.Shop,
                LogisticsServiceId = o.LogisticsServiceId, RefreshNo = o.Result.RefreshNo, PrintNo = o.Result.PrintNo, LogisticsCompany = o.Result.LogisticsCompany,
                AccountId = o.Result.ForecastCompanysAccountId
            }));
        }
    }
}
