/*
 * Converts AliExpress trade responses from the Qimen SDK into the program's own order entities.
 * Order-list results become lightweight AliOrder arrays. A find-by-id result becomes one fully
 * populated AliOrder with buyer, address, products, fees and shipment packets. Evaluation,
 * decryption and tracking responses become their own models. The two private AmountConver
 * overloads turn money domains into doubles. GetLogisticsWay resolves carriers against the list on
 * AppContext.OnlineAccount each time it is called.
 */
using System;
using JSON.GTA.Ali.Entity;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.BasicLibrary;
using QimenCloud.Api.scene6h9hgk3463.Response;
using QimenCloud.Api.sceneqimen.Response;

namespace JSON.GTA.Ali.API
{
    public static class OrderMapping
    {
        /// <summary>
        /// Builds one AliOrder per entry of the list query, each with its products; a null
        /// response, null result or empty order list yields an empty array rather than null.
        /// </summary>
        public static AliOrder[] Mapping(this AliexpressTradeFindorderlistqueryResponse respone, OnlineShop shop)
        {
            List<AliOrder> list = new List<AliOrder>();
            if (respone?.Result?.OrderList?.Any() == true)
            {
                foreach (var item in respone.Result.OrderList)
                {
                    AliOrder order = new AliOrder(shop);
                    // PayAmount is 0.0 when the pay amount is missing or not positive (see
                    // AmountConver), while CurrencyCode is read directly from the same object.
                    order.PayAmount = item.PayAmount.AmountConver();
                    order.CurrencyCode = item.PayAmount.CurrencyCode;
                    order.OrderID = item.OrderId;
                    // An unparsable creation time falls back to the current local time, so
                    // OrderBeginDate is always set; an unknown status falls back to tbd.
                    order.OrderBeginDate = item.GmtCreate.ToDateTime(DateTime.Now);
                    order.OrderState = item.OrderStatus.ToEmun(AliOrderState.tbd);
                    order.OrderPayTime = item.GmtPayTime.ToDateTime();

                    if (item.TimeoutLeftTime > 0) //未过期
                    {
                        // TimeoutLeftTime counts the milliseconds left, so the deadline is now
                        // plus that span; for example, 3,600,000 gives one hour from now. When it
                        // is zero or negative, ExpiredDate keeps its default.
                        order.ExpiredDate = DateTime.Now.AddMilliseconds(item.TimeoutLeftTime);
                    }

                    // Select is lazy; the ToArray below runs it once, so each product is built a
                    // single time and linked to this order. ProductCount falls back to 1 when it
                    // cannot be read.
                    IEnumerable<AliOrderProduct> aliOrderProductList = item.ProductList.Select(child =>
                           new AliOrderProduct(shop, order,
                               child.ProductUnitPrice.AmountConver(),
                               child.TotalProductAmount.AmountConver(),
                               child.ProductCount.ToInt32(1),
                               child.ProductImgUrl, false)
                           {
                               ChildId = child.ChildId,
                               DeliveryTime = child.DeliveryTime,
                               FreightCommitDay = child.FreightCommitDay.ToInt32(),
                               IssueStatus = child.IssueStatus,
                               Logistics = GetLogisticsWay(child.LogisticsType, child.LogisticsServiceName),
                               Remark = child.Memo,
                               ProductID = child.ProductId,
                               ProductUnit = child.ProductUnit,
                               ProductSnapUrl = string.IsNullOrWhiteSpace(child.ProductSnapUrl) ? "https://erp.vendor.example/static/img/timg.jpg" : child.ProductSnapUrl,
                               ProductName = child.ProductName,
                               SellerOperator = $"{child.SellerSignerFirstName} {child.SellerSignerLastName}",
                               StoreCode = child.SkuCode
                           }
                    );

                    order.OrderProducts = aliOrderProductList.ToArray();
                    list.Add(order);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Builds a single detailed AliOrder in order: header and address fields, then products
        /// (which sum into ProductAmount), then fees (which need both PayAmount and the products),
        /// and finally the shipment packets.
        /// </summary>
        public static AliOrder Mapping(this AliexpressTradeFindorderbyidResponse respone, OnlineShop shop)
        {
            AliOrder aliOrder = new AliOrder(shop);

            // BuyerInfo is created up front because the buyer fields below are assigned onto it.
            aliOrder.BuyerInfo = new BuyerPersonInfo(shop);

            var orderBase = respone.Result;

            // The remaining time is parsed as a date and passed through UsTimeToCnTimeConverter
            // before being stored as the expiry.
            aliOrder.ExpiredDate = orderBase?.OverTimeLeft.ToDateTime().UsTimeToCnTimeConverter();
            aliOrder.OrderID = orderBase.Id;
            aliOrder.GmtTradeEnd = orderBase.GmtTradeEnd.ToDateTime();
            aliOrder.OrderBeginDate = orderBase.GmtCreate.ToDateTime(DateTime.Now);
            aliOrder.OrderPayTime = orderBase.GmtPaySuccess.ToDateTime();
            aliOrder.OrderState = orderBase.OrderStatus.ToEmun(AliOrderState.tbd);
            aliOrder.SellerOperatorLoginId = orderBase.SellerOperatorLoginId;
            aliOrder.SellerOperator = orderBase.SellerSignerFullname;
            aliOrder.OrderAmount = orderBase.OrderAmount.AmountConver();

            // Currency code and symbol come from OrderAmount when it carries a non-blank code;
            // otherwise both come from InitOderAmount, so the pair is always taken from the same
            // amount.
            if (!string.IsNullOrWhiteSpace(orderBase?.OrderAmount?.CurrencyCode))
            {
                aliOrder.CurrencyCode = orderBase.OrderAmount.CurrencyCode;
                aliOrder.Symbol = orderBase.OrderAmount?.Currency?.Symbol;
            }
            else
            {
                aliOrder.CurrencyCode = orderBase?.InitOderAmount?.CurrencyCode;
                aliOrder.Symbol = orderBase.InitOderAmount?.Currency?.Symbol;
            }

            aliOrder.InitOrderAmount = orderBase.InitOderAmount.AmountConver();
            aliOrder.PaymentMethod = orderBase.PaymentType;
            aliOrder.DetailAddress = orderBase.ReceiptAddress.DetailAddress;
            // DetailAddress1 joins the two street lines with a single space, e.g. "12 Main St" and
            // "Apt 4" give "12 Main St Apt 4".
            aliOrder.DetailAddress1 = $"{orderBase.ReceiptAddress.Address} {orderBase.ReceiptAddress.Address2}";
            aliOrder.City = orderBase.ReceiptAddress.City;
            aliOrder.Province = orderBase.ReceiptAddress.Province;
            aliOrder.Country = orderBase.ReceiptAddress.Country;
            // Both Country and CountryCode receive the same raw country value from the receipt
            // address.
            aliOrder.CountryCode = orderBase.ReceiptAddress.Country;
            // Zero-width space characters are removed before trimming, so a postcode with one
            // embedded still compares equal to its plain form.
            aliOrder.ZIP = orderBase.ReceiptAddress.Zip?.Replace("\u200B", "")?.Trim();
            aliOrder.ContactName = orderBase.ReceiptAddress.ContactPerson;
            aliOrder.Mobile = orderBase.ReceiptAddress.MobileNo;
            aliOrder.PhoneCountry = orderBase.ReceiptAddress.PhoneCountry;
            aliOrder.PhoneArea = orderBase.ReceiptAddress.PhoneArea;
            aliOrder.PhoneNumber = orderBase.ReceiptAddress.PhoneNumber;
            aliOrder.Oaid = orderBase.Oaid;
            aliOrder.Fax = orderBase.ReceiptAddress.FaxNumber;
            aliOrder.BuyerInfo.LoginId = orderBase.BuyerInfo.LoginId;
            aliOrder.BuyerInfo.LastName = orderBase.BuyerInfo.LastName;
            aliOrder.BuyerInfo.FirstName = orderBase.BuyerInfo.FirstName;
            aliOrder.BuyerInfo.CountryCode = orderBase.BuyerInfo.Country;
            // The buyer's country code is kept as given, and the display country is looked up
            // through the CountryCodeBll instance's indexer with that code.
            aliOrder.BuyerInfo.Country = CountryCodeBll.EnsureInstance()[orderBase.BuyerInfo.Country];
            aliOrder.IssueStatus = orderBase.IssueStatus.ToEmun(IssueStatus.NO_ISSUE);
            aliOrder.RefundStatus = orderBase.RefundInfo?.RefundStatus;
            // With no loan info the amount is 0.0; a present loan with a missing or non-positive
            // amount also gives 0.0 through AmountConver.
            aliOrder.LoanAmount = orderBase.LoanInfo?.LoanAmount.AmountConver() ?? 0.0;
            aliOrder.LoanStatus = orderBase.LoanStatus.ToEmun(MoneyState.tbd);

            // PayAmount prefers SellerOrderAmount, then NewOrderAmount, and only then the
            // settlement-currency amount parsed from the response, defaulting to 0.0. A present
            // amount object whose value is zero still wins and gives 0.0, which skips the fee
            // calculation below.
            if (orderBase.SellerOrderAmount != null)
                aliOrder.PayAmount = orderBase.SellerOrderAmount.AmountConver();
            else if (orderBase.NewOrderAmount != null)
                aliOrder.PayAmount = orderBase.NewOrderAmount.AmountConver();
            else
                aliOrder.PayAmount = respone.PayAmountBySettlementCur.ToDouble(0.0);

            aliOrder.FrozenStatus = orderBase.FrozenStatus.ToEmun(FrozenStatus.NO_FROZEN);
            aliOrder.ShippingCost = orderBase.LogisticsAmount.AmountConver();
            aliOrder.IsPhone = orderBase.IsPhone;
            aliOrder.IsCod = orderBase.Cod;

            // UpdateTime and GmtModified take the same parsed modification time, and neither is
            // touched when the response has none.
            if (orderBase.GmtModified != null)
            {
                aliOrder.UpdateTime = orderBase.GmtModified.ToDateTime(DateTime.Now);
                aliOrder.GmtModified = orderBase.GmtModified.ToDateTime(DateTime.Now);
            }

            aliOrder.AliLogisticsStatus = orderBase.LogisticsStatus.ToEmun(AliLogisticsStatus.LogisticsInfo_NotExist);
            // The array is sized from the child order count, so the products keep the order they
            // have in the response.
            var childs = new AliOrderProduct[orderBase.ChildOrderList.Count];
            for (int i = 0; i < childs.Length; i++)
            {
                var child = orderBase.ChildOrderList[i];
                // Products without a snapshot photo get the placeholder "no_photo.gif".
                var imgUrl = "no_photo.gif";
                if (!string.IsNullOrWhiteSpace(child.SnapshotSmallPhotoPath))
                {
                    imgUrl = child.SnapshotSmallPhotoPath;
                }
                // A missing or unreadable escrow fee rate defaults to 0.05, the same rate applied
                // to shipping below. No display name is passed for the carrier here, so a carrier
                // not found in the account list gets an empty display name.
                childs[i] = new AliOrderProduct(shop, aliOrder,
                        child.ProductPrice.AmountConver(),
                        child.InitOrderAmt.AmountConver(),
                        child.ProductCount.ToInt32(1),
                        imgUrl, false)
                {
                    ProductName = child.ProductName,
                    ProductID = child.ProductId,
                    ProductSnapUrl = child.ProductSnapUrl,
                    ChildId = child.ChildOrderId.ToInt64(),
                    OrderSortId = child.OrderSortId.ToInt32(),
                    StoreCode = child.SkuCode,
                    ProductUnit = child.ProductUnit,
                    LotNum = child.LotNum.ToInt32(),
                    IssueStatus = child.IssueStatus,
                    AfflicateFeeRate = child.AfflicateFeeRate,
                    EscrowFeeRate = child.EscrowFeeRate.ToDouble(0.05),
                    Logistics = GetLogisticsWay(child.LogisticsType, ""),
                    Remark = child.BuyerMemo,
                    Tags = child.Tags?.ToArray(),
                };
                // ProductAmount accumulates each product's TotalAmount as the product is built.
                aliOrder.ProductAmount += childs[i].TotalAmount;

                // SendGoodsOperator is parsed by enum name; an unknown value leaves the product's
                // default.
                if (Enum.TryParse(child.SendGoodsOperator, out SendGoodsOperator po))
                {
                    childs[i].SendGoodsOperator = po;
                }


                // This check runs after the parse, so the warehouse type overrides any parsed
                // operator with globalLogisticsCenter.
                if (child?.LogisticsWarehouseType == "cainiaoInternationalWarehouse")
                {
                    childs[i].SendGoodsOperator = SendGoodsOperator.globalLogisticsCenter;
                }

                // AlreadyTaxed is parsed the same way and stays at its default when the text is
                // not a known name.
                if (Enum.TryParse(child.AlreadyTaxed, out AlreadyTaxedType type))
                {
                    childs[i].AlreadyTaxed = type;
                }

                childs[i].SKU = child.ProductAttributes;
            }
            aliOrder.OrderProducts = childs;
            // Price adjustment and fees are computed only for a positive PayAmount; otherwise
            // AdjustPrice, EscrowFee and PayToYou keep their defaults.
            if (aliOrder.PayAmount > 0)
            {
                // AdjustPrice is the paid amount minus the order amount, rounded to two decimals;
                // paying 95.00 on a 100.00 order gives -5.00.
                aliOrder.AdjustPrice = Math.Round(aliOrder.PayAmount - aliOrder.OrderAmount, 2);

                //我们先计算没有优惠情况下的理论托管费
                double ShipingFee = aliOrder.ShippingCost * 0.05;
                double sum = aliOrder.OrderProducts.Sum(s => s.TotalAmount);
                // The total discount is the product total plus shipping, minus what was paid. It
                // is shared among the products in proportion to their TotalAmount. Example:
                // products 60 and 40, shipping 10, paid 100. Then totalDiscount = 10, and the shares are
                // 6 and 4. At 5% each, the fee is 0.5 + 54×0.05 + 36×0.05 = 5.00.
                double totalDiscount = (sum + aliOrder.ShippingCost) - aliOrder.PayAmount; //总优惠金额
                foreach (var item in aliOrder.OrderProducts)
                {
                    var discountShare = totalDiscount * item.TotalAmount / sum;
                    ShipingFee += (item.TotalAmount - discountShare) * item.EscrowFeeRate;
                }

                // A fee that works out to zero or less is raised to 0.01, so the recorded escrow
                // fee is at least one cent.
                if (ShipingFee <= 0)
                {
                    ShipingFee = 0.01;
                }
                // Rounding is away from zero, so 0.125 becomes 0.13 rather than the 0.12 that
                // banker's rounding would give.
                aliOrder.EscrowFee = Math.Round(ShipingFee, 2, MidpointRounding.AwayFromZero);
                // PayToYou is what remains of the payment after the escrow fee and
                // AfflicateFeeRatePrice are subtracted; for example, 100 paid with a fee of 5.00
                // and 2.00 gives 93.00.
                aliOrder.PayToYou = Convert.ToDouble(aliOrder.PayAmount - aliOrder.EscrowFee - aliOrder.AfflicateFeeRatePrice);
            }

            // Packets are built only when the logistics list passes IsEmptyAndGreaterThanZero, and
            // entries with an empty ReceiveStatus are left out.
            if (orderBase.LogisticInfoList.IsEmptyAndGreaterThanZero())
            {
                List<OrderPacketInfo> orderPacketInfoDefList = new List<OrderPacketInfo>();
                foreach (var logisticsInfo in orderBase.LogisticInfoList)
                {
                    if (!string.IsNullOrEmpty(logisticsInfo.ReceiveStatus)) //通达收彼岸转 过滤掉非通达收
                    {
                        orderPacketInfoDefList.Add(new OrderPacketInfo(aliOrder)
                        {
                            GmtReceived = logisticsInfo.GmtReceived.ToDateTime(),
                            GoodsSendTime = logisticsInfo.GmtSend.ToDateTime(),
                            Logistics = GetLogisticsWay(logisticsInfo.LogisticsTypeCode, logisticsInfo.LogisticsServiceName),
                            TrackingNumber = logisticsInfo.LogisticsNo,
                            ReceiveStatus = logisticsInfo.ReceiveStatus
                        });
                    }
                }

                aliOrder.OrderPacketInfoList = orderPacketInfoDefList.ToArray();
                // The order's received and sent times are the latest ones across its packets.
                aliOrder.OrderGmtReceived = aliOrder.OrderPacketInfoList.Max(p => p.GmtReceived);
                aliOrder.SendGoodsTime = aliOrder.OrderPacketInfoList.Max(p => p.GoodsSendTime);
                var orderPacketInfoStatuses = aliOrder.OrderPacketInfoList.Select(p => p.ReceiveStatus).ToArray();
                if (orderPacketInfoStatuses.IsEmptyAndGreaterThanZero())
                {
                    // Non-blank statuses are joined with commas, e.g. two packets with statuses A
                    // and B give "A,B".
                    aliOrder.OrderReceivedStatus = string.Join(",", orderPacketInfoStatuses.Where(s => !string.IsNullOrWhiteSpace(s)));
                }
            }

            return aliOrder;
        }


        /// <summary>
        /// Works on a local copy passed by reference because TryAddMark may replace the collection;
        /// writing it back keeps any replacement on the order.
        /// </summary>
        static void AddMark(AliOrder aliOrder, MemberMark mark)
        {
            var collection = aliOrder.Marks;
            MarkCollection.TryAddMark(ref collection, mark);
            aliOrder.Marks = collection;
        }


        /// <summary>
        /// Copies each evaluation field for field; a null response or an empty target list yields
        /// an empty array.
        /// </summary>
        public static EvaluationListorderevaluationGetModel[] EvaluationGetMapping(this AliexpressEvaluationListorderevaluationGetResponse response)
        {
            var listModel = new List<EvaluationListorderevaluationGetModel>();
            if (response != null)
            {
                if (response?.TargetList?.Any() == true)
                {
                    foreach (var anEvaluateTradeResult in response.TargetList)
                    {
                        listModel.Add(new EvaluationListorderevaluationGetModel
                        {
                            BuyerEvaluation = anEvaluateTradeResult.BuyerEvaluation,
                            BuyerFbDate = anEvaluateTradeResult.BuyerFbDate,
                            BuyerFeedback = anEvaluateTradeResult.BuyerFeedback,
                            BuyerLoginId = anEvaluateTradeResult.BuyerLoginId,
                            BuyerReply = anEvaluateTradeResult.BuyerReply,
                            GmtCreate = anEvaluateTradeResult.GmtCreate,
                            GmtModified = anEvaluateTradeResult.GmtModified,
                            GmtOrderComplete = anEvaluateTradeResult.GmtOrderComplete,
                            OrderId = anEvaluateTradeResult.OrderId,
                            ParentOrderId = anEvaluateTradeResult.ParentOrderId,
                            ProductId = anEvaluateTradeResult.ProductId,
                            SellerEvaluation = anEvaluateTradeResult.SellerEvaluation,
                            SellerFbDate = anEvaluateTradeResult.SellerFbDate,
                            SellerFeedback = anEvaluateTradeResult.SellerFeedback,
                            SellerLoginId = anEvaluateTradeResult.SellerLoginId,
                            SellerReply = anEvaluateTradeResult.SellerReply,
                            ValidDate = anEvaluateTradeResult.ValidDate,
                        });
                    }
                }
            }
            return listModel.ToArray();
        }

        public static AliOrderReceiveInfo TradeSellerOrderDecryptMapping(this AliexpressTradeSellerOrderDecryptResponse response, long orderId, string oaid)
        {
            // Returns null when the response or its decrypted result is missing; the order id and
            // oaid come from the caller, not from the response.
            if (response?.result_obj != null)
                return new AliOrderReceiveInfo
                {
                    OrderId = orderId,
                    Address2 = response.result_obj.address2,
                    BuyerSignerFullname = response.result_obj.buyer_signer_fullname,
                    ContactPerson = response.result_obj.contact_person,
                    DetailAddress = response.result_obj.detail_address,
                    MobileNo = response.result_obj.mobile_no,
                    Oaid = oaid,
                    PhoneNumber = response.result_obj.phone_number,
                };
            return null;
        }


        /// <summary>
        /// Lists one tracking entry per logistics record with a non-empty ReceiveStatus, the same
        /// filter used for order packets; without a logistics list the array is empty.
        /// </summary>
        public static TrackingInfo[] TrackingInfoMapping(this AliexpressTradeFindorderbyidResponse respone,OnlineShop shop)
        {
            List<TrackingInfo> list = new List<TrackingInfo>();
            if (respone?.Result?.LogisticInfoList is not null)
            {
                foreach (var logistics in respone?.Result?.LogisticInfoList)
                {
                    if (!string.IsNullOrEmpty(logistics.ReceiveStatus))
                    {
                        list.Add(new TrackingInfo
                        {
                            LogisticsService = GetLogisticsWay(logistics.LogisticsTypeCode, logistics.LogisticsServiceName),
                            TrackingNumber = logistics.LogisticsNo
                        });
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 金额转换
        /// </summary>
        /// <param name="money"></param>
        /// <param name="defaultAmount"></param>
        /// <returns></returns>
        private static double AmountConver(this AliexpressTradeFindorderlistqueryResponse.MoneyDomain money, double defaultAmount = 0.0)
        {
            // The amount counts only when it parses to a positive number; null, zero, negative or
            // unreadable amounts return defaultAmount, so "-3.50" gives 0.0.
            if (money != null && money.Amount.ToDouble() > 0)
            {
                var amount = money.Amount.ToDouble(0.0);
                return amount;
            }
            return defaultAmount;
        }

        /// <summary>
        /// 金额转换
        /// </summary>
        /// <param name="money"></param>
        /// <param name="defaultAmount"></param>
        /// <returns></returns>
        private static double AmountConver(this AliexpressTradeFindorderbyidResponse.MoneyDomain money, double defaultAmount = 0.0)
        {
            // Applies the same rule as the list-query overload, for the find-by-id money type.
            if (money != null && money.Amount.ToDouble() > 0)
            {
                var amount = money.Amount.ToDouble(0.0);
                return amount;
            }
            return defaultAmount;
        }

        /// <summary>
        /// 根据物流服务代码匹配物流承运商，如果没有就创建一个新
        /// </summary>
        /// <param name="serviceCode"></param>
        /// <param name="displayName"></param>
        /// <returns></returns>
        static MemberAliLogisticsWay GetLogisticsWay(string serviceCode, string displayName)
        {
            // Only system entries whose ServiceName equals the code match. If none does, a new
            // system entry is built from the arguments and returned without being added to the
            // account's list.
            var way = AppContext.OnlineAccount.AliLogisticsWays.FirstOrDefault(item => item.IsSystem && item.ServiceName == serviceCode);
            if (way == null)
                way = new MemberAliLogisticsWay
                {
                    IsSystem = true,
                    DisplayName = displayName,
                    ServiceName = serviceCode
                };
            return way;
        }
    }
}
