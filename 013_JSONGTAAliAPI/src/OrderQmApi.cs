/*
 * Implements the order API for an AliExpress shop through the Qimen cloud client. It lists and
 * fetches orders, reads and decrypts receiver addresses, works out EU VAT and tax figures, handles
 * evaluations and seller feedback, and picks a logistics channel with an estimated freight for
 * each package of an order. Most remote calls follow one sequence: build a request carrying the
 * shop identity, call ApiHelper.GetQmApi(shop), log through ApiHelper.LoggerInfo, pass the
 * response to ApiHelper.HandleError, then map it with OrderMapping. GetOrders runs each listed
 * page through syncSetOrderDetail, which refetches every order by id and fills declaration data
 * via SetProductDeclare, using two lock-guarded dictionaries on the instance as caches.
 * SelectedLogistics works on an order that is already loaded and prices every matching channel
 * rule through setChannels.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Ali.Entity.Filter;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Entity.LogisticsRule;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using QimenCloud.Api.sceneqimen.Request;
using QimenCloud.Api.sceneqimen.Response;
using ZALNOZA.GTA.BasicLibrary;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// Implements IOrderApi. Callers normally reach it through the static Current property rather
    /// than creating their own instance, so the caches below are shared.
    /// </summary>
    public class OrderQmApi : IOrderApi
    {
        private static string isFilterChannelUrl = Path.Combine(OnlineShop.GetPlatformSettingPath(ShopType.AliEx), "IsFilterChannel.txt");

        /// <summary>
        ///     每页50笔订单
        /// </summary>
        public const int PageSize = 50;

        /// <summary>
        /// Instance handed out by Current. Because it is static, its two caches live for as long as
        /// the type does and are shared by every caller and every shop that goes through Current.
        /// </summary>
        private static readonly OrderQmApi _current = new OrderQmApi();
        /// <summary>
        /// Product details keyed only by ProductID, filled by SetProductDeclare. The key carries no
        /// shop, so the same id coming from two shops shares one entry. A lookup that threw is
        /// stored as null and reused as null afterwards.
        /// </summary>
        private readonly Dictionary<long, AliProduct> _onlineProduct = new Dictionary<long, AliProduct>();
        /// <summary>
        /// Declaration data keyed by StoreCode, filled only in the LinIOS read mode of
        /// SetProductDeclare. A failed inventory lookup is cached as null, and TryGetValue then
        /// finds that null entry, so the lookup is not attempted again.
        /// </summary>
        private readonly Dictionary<string, Product2> _skuList = new Dictionary<string, Product2>();

        public static IOrderApi Current
        {
            get { return _current; }
        }

        #region 物流下单

        /// <summary>
        /// Chooses a preferred channel and estimated freight for each package of the order and
        /// writes the order-level freight and PreferredMessage. A null filters list throws
        /// NotFound. With isUpdate false, a package is skipped only when it already has a tracking
        /// number and a positive PreferredChannelId.
        /// </summary>
        public void SelectedLogistics(AliOrder order, List<LogistucsChannelRuleModel> filters, bool isUpdate = true)
        {
            if (filters == null)
            {
                throw new ErrorMsgException(ErrorType.NotFound, "请先配置快捷发货");
            }

            var ruleModels = new List<LogistucsChannelRuleModel>();
            // A rule qualifies only when it is enabled, has an OrderFilter, and
            // AliOrderFilterHelper says the order meets it. Every qualifying rule is priced below;
            // rule Priority decides only at the final selection.
            foreach (var model in filters.Where(f => f.IsEnable && f.OrderFilter != null))
            {
                if (AliOrderFilterHelper.IsMeetConditions(order, model.OrderFilter))
                {
                    ruleModels.Add(model);
                }
            }

            // Cleared up front because each processed package sets or clears the message again.
            // The message left at the end therefore reflects the last package that was processed.
            order.PreferredMessage = "";
            if (ruleModels.Count == 0)
            {
                // No rule matched, so every package loses its channel, domestic carrier, tracking
                // number and freight. The order freight is set to 0 and the method returns before
                // any pricing.
                foreach (var po in order.OrderPacketInfoList)

                {
                    po.PreferredChannelId = 0;
                    po.PreferredChannel = "";
                    po.DomesticLogisticsCompany = "";
                    po.DomesticLogisticsCompanyId = 0;
                    po.DomesticTrackingNo = "";
                    po.EstimateFreight = 0;
                }

                order.EstimateFreight = 0;
                order.PreferredMessage = "未匹配到合适的渠道配置,请添加相应配置";
                return;
            }

            double freight = 0;
            // The product API client is created at most once per call, and only if some package
            // lacks a size or weight.
            IProductAPI api = null;
            foreach (var package in order.OrderPacketInfoList)
            {
                // Packages skipped here add nothing to the freight total written at the end, so
                // that total covers only the packages recomputed in this call.
                if (isUpdate || string.IsNullOrWhiteSpace(package.TrackingNumber) || package.PreferredChannelId <= 0)
                {
                    #region 设置包裹重量，箱子尺寸

                    double weight = 0;
                    int packageHeight = 0, packageLenght = 0, packageWidth = 0;
                    // Each box dimension is the largest found among the package's products, and
                    // the weight is the sum of declared weight times quantity. For example,
                    // product A (height 5, width 20, length 10, weight 0.2, quantity 1) and
                    // product B (height 8, width 10, length 15, weight 0.1, quantity 2) give
                    // height 8, width 20, length 15 and weight 0.4.
                    foreach (var item in package.PacketOrderProductList)
                    {
                        // A package line counts only when an order product has the same ProductID
                        // and SkuDisplayText. A line with no match adds nothing to the size or the
                        // weight.
                        var product = order.OrderProducts.FirstOrDefault(p => p.ProductID == item.ProductID && p.SkuDisplayText == item.Product.SkuDisplayText);
                        if (product != null)
                        {
                            packageHeight = packageHeight > product.PackageHeight ? packageHeight : product.PackageHeight;
                            packageWidth = packageWidth > product.PackageWidth ? packageWidth : product.PackageWidth;
                            packageLenght = packageLenght > product.PackageLength ? packageLenght : product.PackageLength;
                            weight += product.DeclaredWeight.ToDouble() * item.Quantity;
                        }
                    }
                    // If any dimension or the weight is still zero, SetPackageSize is used with
                    // the first product of the whole order, not of this package. It overwrites all
                    // three dimensions, but replaces the weight only when the weight is zero.
                    if (packageWidth == 0 || packageHeight == 0 || packageLenght == 0 || weight == 0)
                    {
                        if (api == null)
                        {
                            api = ProductQmApi.EnsureInstance(order.CurrentShop);
                        }
                        SetPackageSize(api, order.OrderProducts.First().ProductID, out packageHeight, out packageLenght, out packageWidth, ref weight);
                    }
                    #endregion
                    // The country entry is looked up by the ship order's country code. setChannels
                    // matches freight items against either its CnName or its Code.
                    var country = CountryCodeBll.EnsureInstance()[package.ShipOrder.CountryCode];
                    IList<OnlineLogisticsService> logisticsServices = new List<OnlineLogisticsService>();
                    //是否进行线上物流服务过滤
                    var isFilterChannel = SettingBLL.CreateInstance().GetSetting(SettingKeys.FilterChannelsCarriers);
                    // Online service filtering runs only when the FilterChannelsCarriers setting
                    // is non-blank and converts to true. Otherwise logisticsServices stays an
                    // empty list.
                    if (!string.IsNullOrWhiteSpace(isFilterChannel) && isFilterChannel.ToBoolean())
                    {
                        // For a merged order, the first child order id stands in for the order.
                        // The measured weight and box size and the child ids of the ship order's
                        // products are passed along so the platform can return the services that
                        // fit.
                        logisticsServices = LogisticsQmApi.Current.GetOnlineLogisticsServiceListByOrderId(order.CurrentShop, order.MergeFlag ? package.ShipOrder.ChildOrderIds[0] : package.ShipOrder.OrderID, weight, packageLenght, packageWidth, packageHeight, package.ShipOrder.OrderProducts.Select(s => (long?)s.ChildId).ToArray());
                    }
                    double? EstimateFreight = 0;
                    int? logisticsRuleId = null;
                    List<LogisticsChannels> channels = new List<LogisticsChannels>();
                    // Each rule adds its candidates to the shared channels list, in rule order.
                    // This order later breaks ties between equal candidates.
                    foreach (var ofilter in ruleModels)
                    {
                        if (ofilter.FreightDatas != null)
                        {
                            // When the rule's freight data that carry a Freight fail the
                            // IsEmptyAndGreaterThanZero check, the rule contributes a single
                            // channel built from its first freight data at freight 0, and no
                            // formula is evaluated.
                            if (!ofilter.FreightDatas.Where(o => o.Freight != null).IsEmptyAndGreaterThanZero())
                            {
                                channels.Add(CustomChannelMapping(package, ofilter, 0, ofilter.FreightDatas.FirstOrDefault()));
                                continue;
                            }
                        }
                        // Adds at most one channel per freight data whose table has an item for
                        // the package's country and weight band. A rule can therefore add several
                        // channels, or none.
                        setChannels(package, weight, country, channels, ofilter);
                    }
                    if (channels != null && channels.Any())
                    {
                        #region 过滤
                        // Filtering applies only when the service list passes
                        // IsEmptyAndGreaterThanZero. Otherwise every priced channel stays a
                        // candidate.
                        if (logisticsServices.IsEmptyAndGreaterThanZero())
                        {
                            var notExist = new List<LogisticsChannels>();
                            foreach (var item in channels)
                            {
                                // Only channels with LogisticsCompanyId 99 are checked against the
                                // service ids. Other channels are kept no matter what the list
                                // holds. Removal is deferred to a second loop because a List
                                // cannot change while it is being enumerated.
                                if (item.LogisticsCompanyId == 99 && !logisticsServices.Contains(s => s.LogisticsServiceId == item.SmtLogisticsServiceId))
                                {
                                    notExist.Add(item);
                                }
                            }
                            foreach (var ch in notExist)
                            {
                                channels.Remove(ch);
                            }
                        }
                        #endregion
                        // Keeps the channels whose Weights, copied from the rule Priority, equal
                        // the smallest value, then keeps those with the lowest EstimateFreight.
                        // For example, (priority 1, 12.5), (1, 9.8) and (2, 5.0) yield the 9.8
                        // channel, even though 5.0 is cheaper.
                        var weightMax = channels.Where(m => m.Weights == channels.Min(t => t.Weights));
                        var lst = weightMax.Where(n => n.EstimateFreight == weightMax.Min(e => e.EstimateFreight));
                        #region 选择运费最低的渠道
                        // Among equal candidates the first one wins, which follows rule order
                        // first and then the order of freight data within a rule.
                        EstimateFreight = lst.FirstOrDefault()?.EstimateFreight;
                        logisticsRuleId = lst.FirstOrDefault()?.RuleId;
                        #endregion
                        // logisticsRuleId is null when lst is empty, as happens when filtering
                        // removed every channel.
                        if (logisticsRuleId != null)
                        {
                            // Copies the chosen channel's name, id and freight onto the package.
                            // The same full candidate list is stored on the package so other
                            // channels remain visible.
                            SetPackageInfo(package, ruleModels.FirstOrDefault(t => t.SeqId == logisticsRuleId), EstimateFreight.GetValueOrDefault(), channels, lst.FirstOrDefault());
                            if (logisticsRuleId.HasValue)
                            {
                                order.PreferredMessage = "";
                            }
                            else
                            {
                                order.PreferredMessage = "未匹配到物流配置";
                            }
                            // The running total sums the chosen freight of each package recomputed
                            // in this call.
                            freight += package.EstimateFreight;
                            package.Channels = channels;
                        }
                        else
                        {
                            package.PreferredChannelId = 0;
                            package.PreferredChannel = "";
                            package.EstimateFreight = 0;
                            package.Channels = channels;
                            // The package's preferred channel and freight are cleared, but
                            // package.Channels still receives the list left after filtering.
                            order.PreferredMessage = "物流匹配失败，请检查是否筛选条件配置有误，或选择的运费公式配置不正确导致无法匹配成功！";
                        }
                    }
                    else
                    {
                        // No rule produced a candidate. The package's existing channel fields are
                        // left untouched and only the order message is set.
                        order.PreferredMessage = "物流匹配失败，请检查是否筛选条件配置有误，或选择的运费公式配置不正确导致无法匹配成功！";
                    }
                }
            }
            // The total is truncated, not rounded, to two decimals; for example, 23.4567 becomes
            // 23.45. For a merged order with ChildOrders present, the total goes to the first
            // child instead of the order.
            if (order.MergeFlag && order.ChildOrders != null)
            {
                order.ChildOrders[0].EstimateFreight = Math.Truncate(freight * 100) / 100;
            }
            else
            {
                order.EstimateFreight = Math.Truncate(freight * 100) / 100;
            }
        }

        /// <summary>
        /// Evaluates each freight data's table for the package's destination and total weight, and
        /// appends a priced LogisticsChannels for the first item whose country and weight band fit.
        /// </summary>
        private void setChannels(OrderPacketInfo itemPackage,
            double weight,
            CountryCode country,
            List<LogisticsChannels> channels,
            LogistucsChannelRuleModel filter)
        {
            // Freight data are used only when the list passes IsEmptyAndGreaterThanZero. Entries
            // with a null Freight are skipped one by one.
            if (filter.FreightDatas.IsEmptyAndGreaterThanZero())
            {
                foreach (var fd in filter.FreightDatas)
                {
                    if (fd.Freight != null)
                    {
                        foreach (var freightItem in fd.Freight.LogisticsFreightItems)
                        {
                            // A freight item applies when its CountryCode equals either the
                            // Chinese name or the code of the destination country.
                            if (country.CnName == freightItem.CountryCode || country.Code == freightItem.CountryCode)
                            {
                                // The weight is multiplied by 1000 and the freight data's
                                // CustomPackageWeight is added, rounded to 4 decimals. For
                                // example, weight 0.35 with custom weight 20 gives 370.
                                var totalW = Math.Round(weight * 1000 + fd.CustomPackageWeight, 4);
                                // The registration fee, or 0 when the item has none, is added to
                                // the result on both paths below. A positive RegistrationDiscount
                                // scales it by (1 - discount / 100).
                                double buyerPrice = freightItem.RegisteredFreight ?? 0;

                                if (fd.RegistrationDiscount > 0)
                                {
                                    buyerPrice = buyerPrice * (1 - fd.RegistrationDiscount / 100);
                                }
                                // Both band ends are inclusive, so a weight equal to StartWeight
                                // or EndWeight matches. An item outside the band is passed over
                                // and the next item is tried.
                                if (totalW >= freightItem.StartWeight && totalW <= freightItem.EndWeight)
                                {
                                    double freight = 0;

                                    // A weight at or below the first-weight allowance pays only
                                    // the first-weight fee, optionally discounted, plus the
                                    // registration fee.
                                    var oneWeight = totalW - freightItem.OneWeight;

                                    if (oneWeight <= 0)
                                    {
                                        if (fd.FreightDiscount > 0)
                                        {
                                            freight = Math.Round((freightItem.OneWeightFreight ?? 0) * (1 - fd.FreightDiscount / 100), 5);
                                        }
                                        else
                                        {
                                            freight = Math.Round(freightItem.OneWeightFreight ?? 0, 5);
                                        }
                                        freight += Math.Round(buyerPrice, 5);
                                    }
                                    else
                                    {
                                        var weightNum = 0;
                                        // Counts the continuation steps beyond the first weight,
                                        // rounded to 2 decimals before the ceiling. For example,
                                        // 370 with first weight 100 and step 100 gives 2.7, which
                                        // becomes 3 steps. An excess giving 2.001 rounds to 2.00
                                        // and becomes 2 steps.
                                        var i = Math.Round(((totalW - (freightItem.OneWeight ?? 0)) / (freightItem.ContinueWeight ?? 0)), 2);
                                        // Rounds any fractional remainder up to a whole
                                        // continuation step.
                                        if (i > ((int)i))
                                        {
                                            weightNum = (int)i + 1;
                                        }
                                        else
                                        {
                                            weightNum = (int)i;
                                        }
                                        if (fd.FreightDiscount > 0)
                                        {
                                            freight = Math.Round(((freightItem.OneWeightFreight ?? 0) + (weightNum * freightItem.ContinueWeightFreight ?? 0)) * (1 - fd.FreightDiscount / 100), 5);
                                        }
                                        else
                                        {
                                            // Without a discount, the price is the first-weight
                                            // fee plus steps times the continuation fee. For
                                            // example, 10 + 3 × 2 = 16, and adding a registration
                                            // fee of 6 gives 22.
                                            freight = Math.Round((freightItem.OneWeightFreight ?? 0), 5) +
                                                      (weightNum * Math.Round((freightItem.ContinueWeightFreight ?? 0), 5));
                                        }
                                        freight += Math.Round(buyerPrice, 5);
                                    }
                                    // The final freight is rounded to two decimals before it
                                    // becomes the channel's EstimateFreight.
                                    channels.Add(CustomChannelMapping(itemPackage, filter, Math.Round(freight, 2), fd));
                                    // Stops at the first matching item of this freight data, so
                                    // each freight data adds at most one channel. The outer loop
                                    // then moves on to the next freight data.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a candidate channel. The rule supplies RuleId, FileName and Weights (its
        /// Priority), and the freight data supplies name, ids and carrier. A null freight data
        /// yields a null name and zero ids.
        /// </summary>
        private LogisticsChannels CustomChannelMapping(OrderPacketInfo packetInfo, LogistucsChannelRuleModel templateInfo, double freight, LogisticsFreightModeNew freightData)
        {
            return new LogisticsChannels()
            {
                PackageId = packetInfo.PackageCode,
                LogisticsChannelName = freightData?.LogisticsServiceCustomName,
                LogisticsChannelId = freightData?.SeqId ?? 0,
                RuleId = templateInfo.SeqId,
                EstimateFreight = freight,
                FileName = templateInfo.Name,
                Weights = templateInfo.Priority,
                LogisticsCompanyId = freightData?.LogisticsCompanyId ?? 0,
                SmtLogisticsServiceId = freightData?.SmtLogisticsServiceId

            };
        }

        private void SetPackageInfo(OrderPacketInfo package, LogistucsChannelRuleModel filter, double freight, List<LogisticsChannels> channels, LogisticsChannels logisticsChannels)
        {

            package.PreferredChannel = logisticsChannels.LogisticsChannelName;
            package.PreferredChannelId = logisticsChannels.LogisticsChannelId;
            package.EstimateFreight = freight;
            package.Channels = channels;
        }
        /// <summary>
        /// 设置包裹重量 箱子尺寸
        /// </summary>
        /// <param name="_productApi"></param>
        /// <param name="productID"></param>
        /// <param name="packageHeight"></param>
        /// <param name="packageLenght"></param>
        /// <param name="packageWidth"></param>
        /// <param name="weight"></param>
        private void SetPackageSize(IProductAPI _productApi, long productID, out int packageHeight, out int packageLenght, out int packageWidth, ref double weight)
        {
            // All three sizes start at zero, so the caller's computed values are discarded and
            // replaced either by the product's values or by 5.
            packageHeight = 0;
            packageLenght = 0;
            packageWidth = 0;
            try
            {
                // Reads the product through the given product API. Any exception from the call, or
                // from reading its result, falls through to the defaults below.
                var productInfo = _productApi.GetProductCKG(productID, false);
                if (packageHeight == 0)
                {
                    packageHeight = productInfo.PackageHeight;
                }
                if (packageLenght == 0)
                {
                    packageLenght = productInfo.PackageLength;
                }
                if (packageWidth == 0)
                {
                    packageWidth = productInfo.PackageWidth;
                }
                // Weight is passed by ref and replaced with the product's gross weight only when
                // the caller's value is zero.
                if (weight == 0)
                {
                    weight = productInfo.GrossWeight;
                }
            }
            catch
            {
                // When the lookup fails, each dimension defaults to 5 while the weight keeps the
                // caller's value, which may still be zero.
                if (packageHeight == 0)
                {
                    packageHeight = 5;
                }
                if (packageLenght == 0)
                {
                    packageLenght = 5;
                }
                if (packageWidth == 0)
                {
                    packageWidth = 5;
                }
            }
        }
        #endregion

        /// <summary>
        /// Fetches one page of the order list, filtered by creation time or, in high-speed mode, by
        /// modification time. It does not load order details. It retries up to three times with a
        /// 2-second wait between attempts.
        /// </summary>
        public AliOrder[] GetOrderList(OnlineShop currentShop, DateTime startDate, DateTime endDate,
          AliOrderState? state, out int totalPage, int currentPage, bool isHighSpeed = false)
        {
            int trynum = 0;
            while (true)
            {
                // AliOrderState.All sends no status filter. A null state becomes an empty string
                // through Nullable ToString.
                var domain = new QimenCloud.Api.sceneqimen.Request.AliexpressTradeFindorderlistqueryRequest.OrderListRequestDomain()
                {
                    OrderStatus = state == AliOrderState.All ? null : state.ToString(),
                    Page = currentPage,
                    PageSize = PageSize,
                };
                // High-speed mode filters on the modification time, so recently changed orders are
                // found. The normal mode filters on the creation time.
                if (isHighSpeed)//修改时间
                {
                    domain.ModifiedDateStart = startDate.ToString("yyyy-MM-dd HH:mm:ss");
                    domain.ModifiedDateEnd = endDate.ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    domain.CreateDateStart = startDate.ToString("yyyy-MM-dd HH:mm:ss");
                    domain.CreateDateEnd = endDate.ToString("yyyy-MM-dd HH:mm:ss");
                }
                var req = new AliexpressTradeFindorderlistqueryRequest()
                {
                    Id = currentShop.ShopIdentity,
                    Param1_ = domain,
                };
                // The call and its log entry happen before the try, so an exception thrown by the
                // call itself leaves the method without a retry.
                var resp = ApiHelper.GetQmApi(currentShop).TradeFindorderlistquery(req);
                ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), resp);
                try
                {
                    //遇到授权失效的错误 抛出异常
                    ApiHelper.HandleError(resp, currentShop);
                    // A response counts as failed only when it has an error message and its error
                    // code is not "0".
                    if (!string.IsNullOrEmpty(resp.ErrorMessage) && resp.ErrorCode != "0")
                    {
                        throw new AliApiException(req.GetApiName(), resp.ErrorCode, resp.ErrorMessage);
                    }
                    // Ceiling division of the item count by the page size. For example, 101 items
                    // give (101 + 49) / 50 = 3 pages, and 100 items give 2.
                    totalPage = (int)(resp.Result.TotalItem + PageSize - 1) / PageSize;
                    return OrderMapping.Mapping(resp, currentShop);
                }
                catch (UnauthorizedException)
                {
                    // Authorization failures are rethrown unchanged and never retried.
                    throw;
                }
                catch (Exception ex)
                {
                    ApiHelper.Logger.DebugException("订单同步失败！", ex);
                    // Up to four attempts in all, two seconds apart. The last failure is wrapped
                    // in a new exception that keeps the original as its inner exception.
                    if (trynum < 3)
                    {
                        Thread.Sleep(2000);
                        trynum++;
                        continue;
                    }
                    else
                    {
                        throw new Exception("订单同步失败，请稍后重试！", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Loads one order by id, adds its duty CPF from the receipt info, and for EU destinations
        /// adds VAT and tax amounts. Only the two platform error codes checked in the catch lead to
        /// a retry.
        /// </summary>
        public AliOrder GetOrderByOrderId(OnlineShop currentShop, long orderId)
        {
            int trynum = 0;
            while (true)
            {
                try
                {
                    AliexpressTradeFindorderbyidRequest req = new AliexpressTradeFindorderbyidRequest()
                    {
                        Id = currentShop.ShopIdentity,
                        Param1_ = new AliexpressTradeFindorderbyidRequest.TpOpenSingleOrderQueryDomain()
                        {
                            OrderId = orderId
                        }
                    };
                    AliexpressTradeFindorderbyidResponse rsp = ApiHelper.GetQmApi(currentShop).TradeFindorderbyid(req);
                    //记录Api调用，可用于监控接口调用情况
                    ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), rsp);
                    ApiHelper.HandleError(rsp, currentShop);
                    var order = OrderMapping.Mapping(rsp, currentShop);
                    // TradeRedefiningFindorderreceiptinfo returns null after three failed
                    // attempts, and the null-conditional keeps the order without a CPF in that
                    // case. A blank CPF never overwrites the mapped one.
                    var dutyCpf = TradeRedefiningFindorderreceiptinfo(currentShop, order.OrderID)?.CpfNo;
                    if (!string.IsNullOrWhiteSpace(dutyCpf))
                    {
                        order.DutyCpf = dutyCpf;
                    }

                    // The EU steps run only when the order's country code is in
                    // AppContext.EUCountryCode, with the rate taken from the first matching entry
                    // in EuVatRates.
                    if (AppContext.EUCountryCode.Contains(order.CountryCode))
                    {
                        var rates = EuVatRate.EuVatRates().FirstOrDefault(s => s.CountryCode == order.CountryCode);
                        // EuVat is the paid amount times the country rate, rounded to two
                        // decimals. For example, 100 × 0.2 gives 20.
                        order.EuVat = Math.Round((order.PayAmount * rates.Rate), 2);
                        // The platform tax breakdown is requested only when some product is marked
                        // UnVatPaidNeeded or Alipaytax. Errors from that request reach the catch
                        // below.
                        if (order.OrderProducts.Contains(s => s.AlreadyTaxed == AlreadyTaxedType.UnVatPaidNeeded || s.AlreadyTaxed == AlreadyTaxedType.Alipaytax))
                        {
                            var linqDomain = TaxationCalculateOpenQuery(currentShop, order.OrderID);
                            if (linqDomain != null)
                            {
                                // TaxAmount sums all four amounts over every tax line, while
                                // NoTaxAmount sums only the tax-excluded order amount and the
                                // delivery amount.
                                order.TaxAmount = linqDomain.Sum(s => s.DeliveryTaxAmount.ToDouble() + s.DeliveryAmount.ToDouble() + s.OrderTaxAmount.ToDouble() + s.OrderTaxExcludedAmount.ToDouble());
                                order.NoTaxAmount = linqDomain.Sum(s => s.OrderTaxExcludedAmount.ToDouble() + s.DeliveryAmount.ToDouble());
                                // AdjustPrice grows by EuVat only when tax lines came back.
                                // Calling this again on the same order object would add EuVat a
                                // second time, but each call here builds a new order.
                                order.AdjustPrice = order.AdjustPrice + order.EuVat;
                            }

                        }
                    }
                    return order;
                }
                catch (Exception ex)
                {
                    ApiHelper.Logger.DebugException($"同步订单：{orderId} 失败", ex);
                    // Retries only when the message mentions isp.50001 or the remote connection
                    // timeout, with up to three attempts two seconds apart. Other failures, and
                    // the last retry, are rethrown as a plain Exception carrying only the message.
                    if (ex.Message.Contains("isp.50001") || ex.Message.Contains("isp.top-remote-connection-timeout"))
                    {
                        if (trynum < 2)
                        {
                            Thread.Sleep(2000);
                            trynum++;
                            continue;
                        }
                    }

                    throw new Exception(ex.Message);
                }
            }
        }
        /// <summary>
        /// Fetches each order by id in input order. An order that fails to load is silently left
        /// out, so the result can be shorter than the input.
        /// </summary>
        public AliOrder[] BatchGetOrderByIds(OnlineShop onlineShop, AliOrder[] orders)
        {
            var ordList = new List<AliOrder>();
            foreach (var order in orders)
            {
                AliOrder ord = null;
                try { ord = GetOrderByOrderId(onlineShop, order.OrderID); } catch { }
                if (ord != null)
                {
                    ordList.Add(ord);
                }
            }
            return ordList.ToArray();
        }
        /// <summary>
        /// Loads orders either by explicit ids or by one page of a date-range query, and returns
        /// them with full details. totalPage reports the page count of the query, or 1 for the id
        /// path.
        /// </summary>
        public AliOrder[] GetOrders(OnlineShop currentShop, long[] orderIds, AliOrderState? state,
            out int totalPage, int currentPage = 1, DateTime? start = null, DateTime? end = null, bool isLoadProduct = false, bool isSyncMsgCount = false, bool isHighSpeed = false)
        {
            // On the id path, any order that still fails after GetOrderByOrderId's own retries
            // aborts the whole call.
            if (orderIds != null && orderIds.Any())
            {
                var tmpOrders = new List<AliOrder>();
                foreach (var orderId in orderIds)
                {
                    tmpOrders.Add(GetOrderByOrderId(currentShop, orderId));
                }
                totalPage = 1;
                return tmpOrders.ToArray();
            }
            else
            {
                if (isHighSpeed)
                {
                    // Default start dates: in high-speed mode, 30 days back for AliOrderState.None
                    // and 45 days for other states; otherwise 179 days back. Explicit start and
                    // end values are kept.
                    start = state == AliOrderState.None ? (start ?? DateTime.Now.AddDays(-30)) : (start ?? DateTime.Now.AddDays(-45));
                }
                else
                {
                    start = start ?? DateTime.Now.AddDays(-179);
                }
                end = end ?? DateTime.Now;

                int trynum = 0;
                while (true)
                {
                    var domain = new QimenCloud.Api.sceneqimen.Request.AliexpressTradeFindorderlistqueryRequest.OrderListRequestDomain()
                    {
                        OrderStatus = state == AliOrderState.All ? null : state.ToString(),
                        Page = currentPage,
                        PageSize = PageSize,
                    };
                    if (isHighSpeed)
                    {
                        domain.ModifiedDateStart = start?.ToString("yyyy-MM-dd HH:mm:ss");
                        domain.ModifiedDateEnd = end?.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    else
                    {
                        domain.CreateDateStart = start?.ToString("yyyy-MM-dd HH:mm:ss");
                        domain.CreateDateEnd = end?.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    var req = new AliexpressTradeFindorderlistqueryRequest()
                    {
                        Id = currentShop.ShopIdentity,
                        Param1_ = domain
                    };
                    // Same request and error rules as GetOrderList, except that failed attempts
                    // are retried immediately without a pause.
                    var resp = ApiHelper.GetQmApi(currentShop).TradeFindorderlistquery(req);
                    ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), resp);
                    try
                    {
                        //遇到授权失效的错误 抛出异常
                        ApiHelper.HandleError(resp, currentShop);
                        if (!string.IsNullOrEmpty(resp.ErrorMessage) && resp.ErrorCode != "0")
                        {
                            throw new AliApiException(req.GetApiName(), resp.ErrorCode, resp.ErrorMessage);
                        }
                        totalPage = (int)(resp.Result.TotalItem + PageSize - 1) / PageSize;
                        var mappingOrder = OrderMapping.Mapping(resp, currentShop);
                        // Every order on the page is refetched by id for its details. A failure
                        // inside this step is also caught below and makes the whole page query run
                        // again.
                        var orders = syncSetOrderDetail(currentShop, isLoadProduct, isSyncMsgCount, mappingOrder);
                        return orders;
                    }
                    catch (UnauthorizedException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        ApiHelper.Logger.DebugException("订单同步失败！", ex);
                        // Up to four attempts in all, then the error is wrapped with the original
                        // as its inner exception.
                        if (trynum < 3)
                        {
                            trynum++;
                            continue;
                        }
                        else
                        {
                            throw new Exception("订单同步失败，请稍后重试！", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each list-page order with its detailed version, restoring list-page product
        /// data and filling declarations. Returns an empty array for a null or empty list.
        /// </summary>
        private AliOrder[] syncSetOrderDetail(OnlineShop currentShop, bool isLoadProduct, bool isSyncMsgCount, AliOrder[] orderList)
        {
            var orders = new List<AliOrder>();
            if (orderList != null && orderList.Any())
            {
                // Multitask receives the concurrency value 5, the list, and a per-order delegate.
                // The lock below exists because delegates can add results concurrently.
                using (
                    var t =
                        new Multitask<AliOrder, AliOrder>(5, orderList, order =>
                        {
                            var ord = GetOrderByOrderId(currentShop, order.OrderID);
                            // A detailed order with PayAmount 0 takes the amount from the
                            // list-page order.
                            if (ord.PayAmount == 0)
                            {
                                ord.PayAmount = order.PayAmount;
                            }

                            for (int i = 0; i < ord.OrderProducts.Length; i++)
                            {
                                var orderProduct = ord.OrderProducts[i];
                                // Each detail product is swapped for the list-page product with
                                // the same ChildId. First throws when the list-page order has no
                                // such product.
                                ord.OrderProducts[i] = order.OrderProducts.First(p => p.ChildId == orderProduct.ChildId);
                                var pro = ord.OrderProducts[i];

                                // These fields are copied from the detail product onto the
                                // list-page product that now occupies the slot. SellerOperator is
                                // copied only when the list-page value is blank.
                                pro.SKU = orderProduct.SKU;
                                pro.SendGoodsOperator = orderProduct.SendGoodsOperator;
                                pro.AlreadyTaxed = orderProduct.AlreadyTaxed;
                                pro.OrderSortId = orderProduct.OrderSortId;
                                pro.LotNum = orderProduct.LotNum;

                                if (string.IsNullOrWhiteSpace(pro.SellerOperator))
                                {
                                    pro.SellerOperator = orderProduct.SellerOperator;
                                }
                                // Declaration data is filled per product, and the shared caches
                                // deduplicate remote lookups across orders and tasks.
                                SetProductDeclare(currentShop, isLoadProduct, pro);
                            }
                            // Guards the shared result list because delegates may add to it at the
                            // same time.
                            lock (orders)
                            {
                                orders.Add(ord);
                            }
                            return ord;
                        }))
                {
                    // Blocks until the tasks finish, so orders is complete when it is converted to
                    // an array.
                    t.WaitAll();
                }
            }
            return orders.ToArray();
        }

        /// <summary>
        /// When isSyncMsgCount is set, counts the buyer's messages: MsgCount counts the order-type
        /// messages whose TypeId is this order id, and the buyer's MsgCount counts all of them. Any
        /// failure leaves both counts unchanged.
        /// </summary>
        private void setOrderMsgCount(OnlineShop currentShop, bool isSyncMsgCount, AliOrder ord)
        {
            if (isSyncMsgCount)
            {
                try
                {
                    var details = getMsgDetailResult(currentShop, ord.BuyerInfo.LoginId);
                    if (details != null)
                    {
                        ord.MsgCount =
                            details.Count(
                                o => o.MessageType == MsgTypes.Order && o.TypeId == ord.OrderID);
                        ord.BuyerInfo.MsgCount = details.Count;
                    }
                }
                catch { }

            }
        }

        /// <summary>
        /// Fills a product's declaration names, value, weight, cost, special-goods flags and box
        /// size from cached inventory or product data. The read way comes from the shop's declare
        /// settings on every call.
        /// </summary>
        public void SetProductDeclare(OnlineShop currentShop, bool isLoadProduct, AliOrderProduct pro)
        {
            var readType = SettingBLL.CreateInstance().GetDeclareSetter(currentShop).DecalreReadWay;

            if (isLoadProduct)
            {




                // The inventory lookup runs only in the LinIOS read mode and only for products
                // with a StoreCode.
                if (readType == DeclareSetterInfo.DecalreReadType.LinIOS && !string.IsNullOrWhiteSpace(pro.StoreCode))
                {


                    // The lock is held across the remote call, so concurrent lookups wait for each
                    // other even when their codes differ.
                    lock (_skuList)
                    {
                        Product2 skuInfo;
                        if (!_skuList.TryGetValue(pro.StoreCode, out skuInfo))
                        {
                            try
                            {
                                skuInfo = ApiClient.GetInventoryClient().GetDeclareProduct(pro.StoreCode);
                            }
                            catch { }
                            // Stores even a null result, so a failed code is not looked up again
                            // for as long as the cache lives.
                            _skuList[pro.StoreCode] = skuInfo;
                        }
                        else
                        {
                            skuInfo = _skuList[pro.StoreCode];
                        }

                        if (skuInfo != null)
                        {
                            pro.ENDeclareName = skuInfo.ENDeclareName;
                            pro.CHDeclareName = skuInfo.CHDeclareName;

                            pro.UnitCost = (double)skuInfo.UnitCost;

                            pro.IsBattery = skuInfo.Battery;
                            pro.IsLiquid = skuInfo.IsLiquid;
                            pro.IsBreakable = skuInfo.IsBreakable;
                            pro.ContainsSpecialGoods = skuInfo.ContainsSpecialGoods;
                            pro.IsPureBattery = skuInfo.IsPureBattery;
                            pro.CustomsCode = skuInfo.CustomsCode;
                            pro.InventoryName = skuInfo.Name;
                            pro.InventoryPositions = skuInfo.Positions;
                            pro.DeclaredWeight = skuInfo.Weight.ToDouble();
                            pro.DeclaredValue = skuInfo.DeclaredValue.ToDouble();
                        }
                    }
                }
                // Product data is loaded only for positive ids. The other branch, used when
                // products are not loaded, has no such check.
                if (pro.ProductID > 0)
                {
                    lock (_onlineProduct)
                    {
                        AliProduct productInfo;
                        if (!_onlineProduct.TryGetValue(pro.ProductID, out productInfo))
                        {
                            try
                            {
                                productInfo = QueryProductInfo(currentShop, pro.ProductID);
                            }
                            catch { }

                            // In the Alibaba mode, the custom parameters are fetched even when the
                            // product lookup failed, onto an empty AliProduct. That call is
                            // outside the try, so its exception propagates to the caller.
                            if (readType == DeclareSetterInfo.DecalreReadType.Alibaba)
                            {
                                if (productInfo == null)
                                {
                                    productInfo = new AliProduct();
                                }
                                var productCustom = ApiClient.GetProductClient().GetCustomWithoutSource(currentShop.ShopId, pro.ProductID);
                                productInfo.Parameter = productCustom;
                            }
                            _onlineProduct[pro.ProductID] = productInfo;
                        }
                        else
                        {
                            productInfo = _onlineProduct[pro.ProductID];
                            // A cached product without parameters gets them fetched and stored in
                            // place, so later calls reuse them.
                            if (readType == DeclareSetterInfo.DecalreReadType.Alibaba && productInfo?.Parameter == null)
                            {
                                if (productInfo == null)
                                {
                                    productInfo = new AliProduct();
                                    _onlineProduct[pro.ProductID] = productInfo;
                                }
                                productInfo.Parameter = ApiClient.GetProductClient().GetCustomWithoutSource(currentShop.ShopId, pro.ProductID);
                            }
                        }
                        if (productInfo != null)
                        {
                            pro.CategoryId = productInfo.CategoryId;
                            pro.PackageWidth = productInfo.PackageWidth;
                            pro.PackageLength = productInfo.PackageLength;
                            pro.PackageHeight = productInfo.PackageHeight;

                            // When Parameter holds a ProductCustom, its names, prices, weight and
                            // flags overwrite the ones already on the product, including any set
                            // from inventory.
                            var productCustom = productInfo.Parameter as ProductCustom;
                            if (productCustom != null)
                            {
                                pro.CHDeclareName = productCustom.TradeNameCN;
                                pro.ENDeclareName = productCustom.TradeName;
                                pro.UnitCost = productCustom.CostPrice.ToDouble();

                                pro.DeclaredValue = productCustom.DeclarePrice.GetValueOrDefault();
                                pro.DeclaredWeight = productCustom.DeclareWeight.GetValueOrDefault();

                                pro.IsBattery = productCustom.IsBattery;
                                pro.IsLiquid = productCustom.IsLiquid;
                                pro.IsBreakable = productCustom.IsBreakable;
                                pro.ContainsSpecialGoods = productCustom.ContainsSpecialGoods;
                                pro.IsPureBattery = productCustom.IsPureBattery;
                            }
                            // A missing or non-positive declared weight falls back to the
                            // product's gross weight.
                            if (!pro.DeclaredWeight.HasValue || pro.DeclaredWeight <= 0)
                            {
                                pro.DeclaredWeight = productInfo.GrossWeight;
                            }
                        }
                    }
                }
            }
            else
            {
                // Without isLoadProduct, only the category, box size and weight fallback are
                // filled, from the same shared product cache.
                lock (_onlineProduct)
                {
                    AliProduct productInfo;
                    if (!_onlineProduct.TryGetValue(pro.ProductID, out productInfo))
                    {
                        try
                        {
                            productInfo = QueryProductInfo(currentShop, pro.ProductID);
                        }
                        catch { }
                        _onlineProduct[pro.ProductID] = productInfo;
                    }
                    else
                    {
                        productInfo = _onlineProduct[pro.ProductID];
                    }
                    if (productInfo != null)
                    {
                        pro.CategoryId = productInfo.CategoryId;
                        pro.PackageWidth = productInfo.PackageWidth;
                        pro.PackageLength = productInfo.PackageLength;
                        pro.PackageHeight = productInfo.PackageHeight;

                        if (!pro.DeclaredWeight.HasValue || pro.DeclaredWeight <= 0)
                        {
                            pro.DeclaredWeight = productInfo.GrossWeight;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the shop's IOSS number. The result is "" when anything throws, and null when the
        /// response lacks the number.
        /// </summary>
        public string GetTax(OnlineShop currentShop)
        {
            try
            {
                AliexpressTaxationPlatformOpenGetRequest req = new AliexpressTaxationPlatformOpenGetRequest()
                {
                    Id = currentShop.ShopIdentity
                };
                AliexpressTaxationPlatformOpenGetResponse resp = ApiHelper.GetQmApi(currentShop).TaxationPlatformOpenGet(req);
                ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), resp);
                ApiHelper.HandleError(resp, currentShop);
                return resp?.Result?.Data?.IossNumber;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Decrypts a receiver's details for an order using its oaid.
        /// </summary>
        public AliOrderReceiveInfo GetReceiveInfo(OnlineShop currentShop, long orderId, string oaid)
        {
            int trynum = 0;
            AliexpressTradeSellerOrderDecryptResponse rsp;
            while (true)
            {
                AliexpressTradeSellerOrderDecryptRequest req = new AliexpressTradeSellerOrderDecryptRequest();
                req.Id = currentShop.ShopIdentity;
                req.Oaid = oaid;
                req.OrderId = orderId.ToString();

                rsp = ApiHelper.GetQmApi(currentShop).TradeSellerOrderDecrypt(req);
                ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), rsp);
                // If the platform reports that the oaid does not exist, a fresh oaid is read from
                // the receipt info once and the decryption is retried with it.
                if (rsp != null && rsp.SubMessage?.Contains("aid does not exist") == true && trynum < 1)
                {
                    var queriedOaid = TradeRedefiningFindorderreceiptinfo(currentShop, orderId)?.Oaid;
                    if (!string.IsNullOrWhiteSpace(queriedOaid))
                    {
                        oaid = queriedOaid;
                        trynum++;
                        continue;
                    }
                }
                // On a call-limit code, the method waits two seconds and retries, repeating for as
                // long as the code keeps reporting the limit.
                if (rsp != null && rsp.Code?.Contains("ApiCallLimit") == true)
                {
                    Thread.Sleep(2000);
                    continue;
                }
                break;
            }
            // Error handling runs only on the final response. The mapping uses the oaid as
            // possibly refreshed above.
            ApiHelper.HandleError(rsp, currentShop);
            return OrderMapping.TradeSellerOrderDecryptMapping(rsp, orderId, oaid);
        }
        /// <summary>
        /// Collects all message details for a buyer, 100 per page, stopping at an empty or short
        /// page. For example, 230 messages take pages of 100, 100 and 30, while 200 messages need a
        /// third, empty page. Any failure returns null and drops the pages already read.
        /// </summary>
        private List<MsgDetailResult> getMsgDetailResult(OnlineShop currentShop, string buyerLoginId)
        {
            try
            {
                var details = new List<MsgDetailResult>();
                int page = 1;
                int size = 100;
                while (true)
                {
                    var result = MessageQmApi.Current.QueryMsgDetailByBuyerId(currentShop, buyerLoginId, page, size);
                    if (result.Length == 0)
                        break;

                    details.AddRange(result);
                    if (result.Length < size)
                        break;
                    page++;
                }
                return details;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Reads the tracking information of one order, with the same retry rule and exception
        /// wrapping as GetOrderByOrderId.
        /// </summary>
        public TrackingInfo[] GetOrderTackingInfoByOrderId(OnlineShop currentShop, long orderId)
        {
            int trynum = 0;
            while (true)
            {
                try
                {
                    AliexpressTradeFindorderbyidRequest req = new AliexpressTradeFindorderbyidRequest()
                    {
                        Id = currentShop.ShopIdentity,
                        Param1_ = new AliexpressTradeFindorderbyidRequest.TpOpenSingleOrderQueryDomain()
                        {
                            OrderId = orderId
                        }
                    };
                    AliexpressTradeFindorderbyidResponse rsp = ApiHelper.GetQmApi(currentShop).TradeFindorderbyid(req);
                    //记录Api调用，可用于监控接口调用情况
                    ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), rsp);
                    ApiHelper.HandleError(rsp, currentShop);
                    return OrderMapping.TrackingInfoMapping(rsp, currentShop);
                }
                catch (Exception ex)
                {
                    ApiHelper.Logger.DebugException($"同步订单：{orderId} 失败", ex);
                    if (ex.Message.Contains("isp.50001") || ex.Message.Contains("isp.top-remote-connection-timeout"))
                    {
                        if (trynum < 2)
                        {
                            Thread.Sleep(2000);
                            trynum++;
                            continue;
                        }
                    }

                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// 延长买家收货时间
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="orderId"></param>
        /// <param name="day"></param>
        /// <returns></returns>
        public bool ExtendsBuyerAcceptGoodsTime(OnlineShop currentShop, long orderId, int day)
        {
            var req = new AliexpressTradeExtendsbuyeracceptgoodstimeRequest()
            {
                Id = currentShop.ShopIdentity,
                Param0 = orderId,
                Param1 = day

            };
            AliexpressTradeExtendsbuyeracceptgoodstimeResponse rsp = ApiHelper.GetQmApi(currentShop).TradeExtendsbuyeracceptgoodstime(req);
            ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), rsp);
            ApiHelper.HandleError(rsp, currentShop);
            // A non-empty Memo is treated as a failure even when HandleError accepted the
            // response, and is raised with the sub-error code.
            if (!string.IsNullOrWhiteSpace(rsp.Memo))
            {
                throw new AliApiException(req.GetApiName(), rsp.SubErrorCode.ToString(), rsp.Memo);
            }
            return rsp.IsSuccess;
        }

        /// <summary>
        /// 获取需要评价的订单列表
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="pageCount">返回总共页数</param>
        public long[] GetSellerEvaluationOrderList(OnlineShop currentShop, int pageIndex, int pageSize, out int pageCount)
        {
            try
            {
                AliexpressAppraiseQuerysellerevaluatiRequest req = new AliexpressAppraiseQuerysellerevaluatiRequest()
                {
                    Id = currentShop.ShopIdentity,
                    QueryDTO_ = new AliexpressAppraiseQuerysellerevaluatiRequest.SellerEvaluationOpenQueryDtoDomain()
                    {
                        CurrentPage = pageIndex,
                        PageSize = pageSize
                    }
                };
                AliexpressAppraiseQuerysellerevaluatiResponse rsp = ApiHelper.GetQmApi(currentShop).AppraiseQuerysellerevaluati(req);
                ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), rsp);
                ApiHelper.HandleError(rsp, currentShop);
                // pageCount is the total item count divided by the page size, rounded up.
                pageCount = (rsp.Result.TotalItem.ToInt32() + pageSize - 1) / pageSize;
                // pageCount is set before this check. Ids are returned only when the total is
                // positive.
                if (rsp.Result?.TotalItem > 0)
                {
                    // Each result entry is a JSON string, and its orderId property is read as a
                    // long.
                    return rsp.Result.ResultList.Select(s => Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(s)["orderId"].Value<long>()).ToArray();
                }
                return new long[] { };
            }
            catch (Exception ex)
            {
                ApiHelper.Logger.DebugException("获取评价列表数据失败！", ex);
                throw new Exception("获取评价列表数据失败,请稍后重试", ex);
            }
        }

        /// <summary>
        /// Fetches the evaluations of the given parent orders, sent as strings. Any failure returns
        /// null rather than throwing.
        /// </summary>
        public EvaluationListorderevaluationGetModel[] EvaluationListorderevaluationGet(OnlineShop currentShop, long[] orderIds)
        {
            try
            {
                var req = new AliexpressEvaluationListorderevaluationGetRequest()
                {
                    Id = currentShop.ShopIdentity,
                    TradeEvaluationRequest_ = new AliexpressEvaluationListorderevaluationGetRequest.TradeEvaluationRequestDomain()
                    {
                        ParentOrderIds = orderIds.Select(s => s.ToString()).ToList()
                    }
                };
                var resp = ApiHelper.GetQmApi(currentShop).EvaluationListorderevaluationGet(req);
                ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), resp);
                ApiHelper.HandleError(resp, currentShop);
                return OrderMapping.EvaluationGetMapping(resp);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 根据订单号获取评价订单
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public EvaluationOrder GetEvaluationOrder(OnlineShop currentShop, long orderId)
        {
            try
            {

                // The id is set on the result before loading, so a null order still yields an
                // object carrying only the id.
                var order = new EvaluationOrder(orderId);
                var ord = GetOrderByOrderId(currentShop, orderId);
                if (ord != null)
                {
                    order.BuyerLoginId = ord.BuyerInfo.LoginId;
                    order.BuyerName = ord.BuyerInfo.Name;
                    order.OrderAmout = (double)ord.OrderAmount;
                    order.OrderPayTime = ord.OrderPayTime;
                    // Expiry is one month after the trade end time. A null GmtTradeEnd throws here
                    // and is logged and rethrown below.
                    order.ExpiredDate = ord.GmtTradeEnd.Value.AddMonths(1);
                    order.SellerLoginId = ord.SellerOperatorLoginId;
                    var productList = new List<long>();
                    foreach (var orderProduct in ord.OrderProducts)
                    {
                        productList.Add(orderProduct.ProductID);
                        // The loop stops at the first product in dispute, so ProductIds holds only
                        // the products up to and including it. For example, with three products
                        // and the second in dispute, two ids are kept.
                        if (orderProduct.IssueStatus != "NO_ISSUE")
                        {
                            order.IssueStatus = "纠纷订单";
                            break;
                        }
                        else
                        {
                            order.IssueStatus = "未纠纷";
                        }
                    }
                    order.ProductIds = productList.ToArray();
                }
                return order;
            }
            catch (Exception ex)
            {
                ApiHelper.Logger.DebugException($"同步订单：{orderId} 失败", ex);
                throw;
            }
        }

        /// <summary>
        /// 对买家进行评价
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="orderId"></param>
        /// <param name="score"></param>
        /// <param name="feedbackContent"></param>
        public bool SaveSellerFeedback(OnlineShop currentShop, long orderId, int score, string feedbackContent)
        {
            var req = new AliexpressAppraiseSavesellerfeedbackRequest()
            {
                Id = currentShop.ShopIdentity,
                Param1_ = new AliexpressAppraiseSavesellerfeedbackRequest.EvaluationFeedbackDtoDomain()
                {
                    FeedbackContent = feedbackContent,
                    OrderId = orderId,
                    Score = score
                }
            };
            AliexpressAppraiseSavesellerfeedbackResponse rsp = ApiHelper.GetQmApi(currentShop).AppraiseSavesellerfeedback(req);
            ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), rsp);
            ApiHelper.HandleError(rsp, currentShop);
            // A non-empty ErrorMessage raises an exception even when HandleError passed the
            // response.
            if (!string.IsNullOrEmpty(rsp.ErrorMessage))
            {
                throw new AliApiException(req.GetApiName(), rsp.SubErrorCode.ToString(), rsp.ErrorMessage);
            }
            return rsp?.IsSuccess ?? false;
        }

        /// <summary>
        /// Queries one buyer at a time. Results keep the input order, and a failure for any buyer
        /// aborts the whole call.
        /// </summary>
        public string[] QueryAccountLevel(OnlineShop currentShop, params string[] buyerId)
        {
            var list = new List<string>();
            foreach (var item in buyerId)
            {
                AliexpressMemberQueryaccountlevelRequest req = new AliexpressMemberQueryaccountlevelRequest()
                {
                    Id = currentShop.ShopIdentity,
                    LoginId = item
                };
                AliexpressMemberQueryaccountlevelResponse rsp = ApiHelper.GetQmApi(currentShop).MemberQueryaccountlevel(req);
                ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), rsp);
                ApiHelper.HandleError(rsp, currentShop);
                list.Add(rsp.Result.Level);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Delegates to the product API for the shop.
        /// </summary>
        public AliProduct QueryProductInfo(OnlineShop currentShop, long productId)
        {
            return ProductQmApi.EnsureInstance(currentShop).GetProductCKG(productId, false);
        }


        /// <summary>
        /// Copies the address, contact and oaid fields of the receipt info into a receive-info
        /// object. Returns null when the receipt info could not be read.
        /// </summary>
        public AliOrderReceiveInfo GetOrderAddress(OnlineShop shop, long orderId)
        {
            var receiptInfo = TradeRedefiningFindorderreceiptinfo(shop, orderId);
            if (receiptInfo != null)
            {
                return new AliOrderReceiveInfo()
                {
                    Address2 = receiptInfo.Address2,
                    DetailAddress = receiptInfo.DetailAddress,
                    ContactPerson = receiptInfo.ContactPerson,
                    MobileNo = receiptInfo.MobileNo,
                    Oaid = receiptInfo.Oaid,
                    PhoneNumber = receiptInfo.PhoneNumber,
                    OrderId = orderId
                };
            }
            return null;
        }

        /// <summary>
        /// Reads an order's receipt address with up to three immediate attempts. It returns null
        /// after the last failure, or when the response has no result.
        /// </summary>
        public AliexpressTradeRedefiningFindorderreceiptinfoResponse.TpOpenAddressDtoDomain TradeRedefiningFindorderreceiptinfo(OnlineShop onlineShop, long orderId)
        {
            int trynum = 0;
            while (true)
            {
                try
                {
                    var req = new AliexpressTradeRedefiningFindorderreceiptinfoRequest()
                    {
                        Id = onlineShop.ShopIdentity,
                        Param1_ = new AliexpressTradeRedefiningFindorderreceiptinfoRequest.TpOpenSingleOrderQueryDomain()
                        {
                            OrderId = orderId
                        }
                    };
                    var resp = ApiHelper.GetQmApi(onlineShop).TradeRedefiningFindorderreceiptinfo(req);
                    ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), resp);
                    ApiHelper.HandleError(resp, onlineShop);
                    return resp?.Result;
                }
                catch (Exception)
                {
                    if (trynum < 2)
                    {
                        trynum++;
                        continue;
                    }
                    break;
                }
            }
            return null;
        }


        /// <summary>
        /// Returns the tax lines of an order, or null when the response lacks them. Exceptions
        /// propagate to the caller.
        /// </summary>
        private List<AliexpressTaxationCalculateOpenQueryResponse.LinesDomain> TaxationCalculateOpenQuery(OnlineShop onlineShop, long orderId)
        {
            try
            {
                var req = new AliexpressTaxationCalculateOpenQueryRequest()
                {
                    Id = onlineShop.ShopIdentity,
                    OrderId = orderId.ToString()
                };
                var resp = ApiHelper.GetQmApi(onlineShop).TaxationCalculateOpenQuery(req);
                ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), resp);
                ApiHelper.HandleError(resp, onlineShop);
                return resp?.Result?.Data?.Lines;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds an order holding only the buyer's address and contact fields from the receipt
        /// info. A single attempt is made, and any failure, including a missing result, returns
        /// null.
        /// </summary>
        public AliOrder QueryRecipientInformation(OnlineShop onlineShop, long orderId)
        {
            {
                try
                {
                    IList<string> productIds = new List<string>();
                    var req = new AliexpressTradeRedefiningFindorderreceiptinfoRequest()
                    {
                        Id = onlineShop.ShopIdentity,
                        Param1_ = new AliexpressTradeRedefiningFindorderreceiptinfoRequest.TpOpenSingleOrderQueryDomain()
                        {
                            OrderId = orderId
                        }
                    };
                    var resp = ApiHelper.GetQmApi(onlineShop).TradeRedefiningFindorderreceiptinfo(req);
                    ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), resp);
                    ApiHelper.HandleError(resp, onlineShop);
                    var buyerInfo = resp?.Result;

                    var order = new AliOrder(onlineShop)
                    {
                        BuyerInfo = new BuyerPersonInfo(onlineShop),
                        DetailAddress = buyerInfo.DetailAddress,
                        DetailAddress1 = buyerInfo.Address2,
                        City = buyerInfo.City,
                        Province = buyerInfo.Province,
                        Country = buyerInfo.CountryName,
                        CountryCode = buyerInfo.Country,
                        ZIP = buyerInfo.Zip,
                        ContactName = buyerInfo.ContactPerson,
                        Mobile = buyerInfo.MobileNo,
                        PhoneCountry = buyerInfo.PhoneCountry,
                        PhoneArea = buyerInfo.PhoneArea,
                        PhoneNumber = buyerInfo.PhoneNumber,
                        DutyCpf = buyerInfo.CpfNo,
                        Oaid = buyerInfo.Oaid
                    };
                    return order;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}
