/*
 * Builds TradeOrder views of Ali orders for the shop passed to the constructor. FindOrderById
 * fetches the order through OrderQmApi, copies its header fields, and fills product and logistics
 * arrays from the order's product and packet lists. The packet logistics are then merged with
 * inland logistics detail from LogisticsQmApi, matched by tracking number, so one TradeLogistics
 * can carry fields from both sources. QueryAccountLevel asks OrderQmApi about a single buyer and
 * returns the first level it gets back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.API
{
    public class TradeAPI : ITradeAPI, IMustHaveShopInfo
    {
        public TradeAPI(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop { get; private set; }

        private ReceiveStatus GetReceiveStatus(string source)
        {
            // The text is lowercased before parsing, and Enum.TryParse without ignoreCase matches
            // member names case-sensitively, so only members whose names equal the lowercased text
            // are found; numeric strings also parse. Blank or unmatched text gives Unknown.
            if (!string.IsNullOrWhiteSpace(source) && Enum.TryParse<ReceiveStatus>(source.ToLower(), out ReceiveStatus result))
                return result;

            return ReceiveStatus.Unknown;
        }

        private LogisticsInfoStatus GetLogisticsStatus(string source)
        {
            if (Enum.TryParse<LogisticsInfoStatus>(source, out LogisticsInfoStatus result))
                return result;

            return LogisticsInfoStatus.UNKNOW;
        }

        public TradeOrder FindOrderById(long orderId)
        {
            return findOrderById(orderId);
        }

        public string QueryAccountLevel(string buyerLoginId)
        {
            // Wraps the single login id in an array and returns the first answer, or null if the
            // API returns none.
            return OrderQmApi.Current.QueryAccountLevel(this.CurrentShop, new string[] { buyerLoginId }).FirstOrDefault();
        }

        private TradeOrder findOrderById(long orderId)
        {
            try
            {
                AliOrder aliOrder = OrderQmApi.Current.GetOrderByOrderId(this.CurrentShop, orderId);
                // Null is returned when OrderQmApi finds no order; errors from the lookup or from
                // mapping reach the caller unchanged.
                if (aliOrder != null)
                    return new TradeOrder(this.CurrentShop)
                    {
                        BuyerCountry = aliOrder.BuyerInfo.CountryCode,
                        BuyerLoginId = aliOrder.BuyerInfo.LoginId,
                        BuyerName = aliOrder.BuyerInfo.FirstName + " " + aliOrder.BuyerInfo.LastName,
                        Currency = aliOrder.CurrencyCode,
                        FrozenStatus = aliOrder.FrozenStatus,
                        FundStatus = aliOrder.FundStatus,
                        GmtCreate = aliOrder.OrderBeginDate,
                        GmtPaySuccessTime = aliOrder.OrderPayTime,
                        GmtTradeEnd = aliOrder.GmtTradeEnd,
                        IsFinish = aliOrder.OrderState == AliOrderState.FINISH,
                        IsPhone = aliOrder.IsPhone,
                        IssueStatus = aliOrder.IssueStatus,
                        LoanAmount = (double)aliOrder.LoanAmount,
                        LoanStatus = aliOrder.LoanStatus.ToString(),
                        OrderStatus = aliOrder.OrderState,
                        OrderId = aliOrder.OrderID,
                        PayAmount = (double)aliOrder.PayAmount,
                        TradeProdcuts = tradeProducts(aliOrder, aliOrder.OrderID),
                        TradeLogisticss = tradeLogistics(aliOrder, aliOrder.OrderID)
                    };
                else
                    return null;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private TradeProduct[] tradeProducts(AliOrder order, long orderId)
        {
            // The array is sized from the order's products and then filled by index, so each entry
            // lines up with OrderProducts at the same position.
            TradeProduct[] products = new TradeProduct[order.OrderProducts.Count()];

            for (int i = 0; i < products.Length; i++)
            {
                var c = order.OrderProducts[i];

                products[i] = new TradeProduct(orderId)
                {
                    ChildId = c.ChildId,
                    ProductId = c.ProductID,
                    ProductName = c.ProductName,
                    UnitPrice = c.ProductUnitPrice,
                    LotNum = c.LotNum,
                    ProductCount = c.Quantity,
                    ProductUnit = c.ProductUnit,
                    SkuCode = c.StoreCode,
                    LogisticsType = c.Logistics.ServiceName,
                    IssueStatus = ConvertExt.ToEmun<IssueStatus>(c.IssueStatus, default(IssueStatus)),
                    ProductAttributes = c.SKU
                };
            }
            return products;
        }

        private TradeLogistics[] tradeLogistics(AliOrder order, long orderId)
        {
            // An order with no packets returns null, so the inland logistics query below is never
            // made for it.
            if (order.OrderPacketInfoList?.Any() == true)
            {
                List<TradeLogistics> logistics = new List<TradeLogistics>();
                foreach (var c in order.OrderPacketInfoList)
                {
                    TradeLogistics packetLogistics = new TradeLogistics(orderId)
                    {
                        LogisticsNo = c.TrackingNumber,
                        LogisticsType = c.Logistics.ServiceName,
                        ReceiveStatus = GetReceiveStatus(c.ReceiveStatus),
                        GmtSend = c.GoodsSendTime,
                        GmtReceived = c.GmtReceived
                    };
                    logistics.Add(packetLogistics);
                }
                //获取国内物流信息
                getOnlineLogisticsInfo(orderId, ref logistics);
                return logistics.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Adds inland logistics fields to the packet entries; a tracking number that matches no
        /// packet becomes a new entry holding only inland data.
        /// </summary>
        private void getOnlineLogisticsInfo(long orderId, ref List<TradeLogistics> packages)
        {
            try
            {
                LogisticsInfo[] infos = LogisticsQmApi.Current.QueryLogisticsOrderDetail(this.CurrentShop, orderId, true);
                if (infos != null)
                {
                    foreach (var detail in infos)
                    {
                        // Details still in WAITACCEPT, or with no tracking number, are skipped
                        // because there is nothing to match them on.
                        if (detail.Status != LogisticsInfoStatus.WAITACCEPT && !string.IsNullOrEmpty(detail.TrackingNumber))
                        {
                            // string.Compare with no options is case-sensitive, so tracking
                            // numbers that differ only in case count as different packages.
                            TradeLogistics pkg = packages.FirstOrDefault(p => string.Compare(p.LogisticsNo, detail.TrackingNumber) == 0);
                            if (pkg == null)
                            {
                                pkg = new TradeLogistics(orderId) { LogisticsNo = detail.TrackingNumber };
                                packages.Add(pkg);
                            }
                            pkg.InlandLogisticsStatus = detail.Status;
                            pkg.LogisticsServiceName = detail.LogisticsType;
                            pkg.Freight = detail.LogisticsFee;
                            // The freight currency is always set to "USD", whatever currency the
                            // order uses.
                            pkg.FreightCurrency = "USD";
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
