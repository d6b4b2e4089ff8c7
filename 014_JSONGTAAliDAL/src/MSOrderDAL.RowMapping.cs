/*
 * Builds the Ali order model from ADO.NET DataRow results: orders, their buyer, order products,
 * shipment packets and the products inside each packet. getEntity either creates an order or
 * overwrites the one it is given. It calls getEntityPersonInfo for the buyer and GetCountrEnName
 * to turn the stored country code into an English name. getEntityProduct and getEntityOrderPacket
 * take the owning order and an optional list of member logistics ways, then attach a matching way
 * or a stand-alone one. GetEntityPacketOrderProduct links a packet row to an order product that is
 * already mapped, so order products have to be built before packet contents.
 */
using System;
using JSON.GTA.Entity.Filter;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.BasicLibrary;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.Entity;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JSON.GTA.Ali.DAL
{
    public partial class MSOrderDAL : IMSOrderDAL
    {
        /// <summary>
        ///从DataRow中获取订单信息
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="dr">数据行</param>
        /// <param name="order">若不为空，则将数据源中的数据覆盖入当前已存在的订单</param>
        /// <returns></returns>
        AliOrder getEntity(OnlineShop currentShop, DataRow dr, AliOrder order = null, MemberMark[] marks = null)
        {
            AliOrder entity = null;

            // When an existing order is passed in, every field this method assigns is overwritten
            // on that instance and the same reference comes back. Fields it skips keep their
            // earlier values, for example MergeFlag when the column is empty, or Marks when no
            // catalogue is given.
            if (order == null)
            {
                entity = new AliOrder(currentShop);
            }
            else
            {
                entity = order;
            }

            // The buyer, including its group lookup, is read from this same row, so the query has
            // to return the buyer columns alongside the order columns.
            entity.BuyerInfo = getEntityPersonInfo(currentShop, dr);


            entity.ID = (ConvertExt.ToInt64(dr["ID"], 0L));

            // DBNull prints as an empty string, so an empty MERGEFLAG leaves the flag as it was.
            // The text 1, or true in any letter case, sets it; any other non-empty text, such as 0
            // or False, clears it.
            if (dr["MERGEFLAG"].ToString() != "")
            {
                if (dr["MERGEFLAG"].ToString() == "1" || dr["MERGEFLAG"].ToString().ToLower() == "true")
                {
                    entity.MergeFlag = true;
                }
                else
                {
                    entity.MergeFlag = false;
                }
            }

            // Only a positive OWNID creates an owner order, and that order carries nothing but its
            // ID. Zero or a value that does not convert leaves OwnOrder untouched.
            if (ConvertExt.ToInt64(dr["OWNID"], 0L) > 0)
            {
                entity.OwnOrder = new AliOrder(currentShop)
                {
                    ID = ConvertExt.ToInt64(dr["OWNID"], 0L)
                };
            }

            entity.LocalState = (AliOrderLocalState)(ConvertExt.ToInt32(dr["LOCALSTATE"], 0));


            // Marks are resolved only when the row has exception text and a mark catalogue was
            // supplied; otherwise the order keeps whatever Marks it already had.
            if (dr["EXCEPTIONINFO"].ToString() != "")
            {
                if (marks != null)
                {
                    string markStr = dr["EXCEPTIONINFO"].ToString();
                    entity.Marks = new MarkCollection(JSON.GTA.API.Contract.ContractHelper.GetMarks(markStr, marks));
                }
            }
            entity.OrderID = (ConvertExt.ToInt64(dr["ORDER_ID"], 0L));

            entity.Oaid = dr["Oaid"]?.ToString();

            entity.EuVat = (ConvertExt.ToDouble(dr["EuVat"], 0d));
            entity.ProductAmount = (ConvertExt.ToDouble(dr["PRODUCT_AMOUNT"], 0d));
            entity.ShippingCost = (ConvertExt.ToDouble(dr["SHIPPING_COST"], 0d));
            entity.EstimateFreight = (ConvertExt.ToDouble(dr["EstimateFreight"], 0d));
            entity.CurrencyCode = (dr["CurrencyCode"].ToString());
            entity.Symbol = (dr["Symbol"].ToString());
            entity.AdjustPrice = (ConvertExt.ToDouble(dr["ADJUST_PRICE"], 0d));
            entity.OrderAmount = (ConvertExt.ToDouble(dr["ORDERAMOUNT"], 0d));
            entity.EscrowFee = (ConvertExt.ToDouble(dr["ESCROW_FEE"], 0d));//托管费用
            entity.PayToYou = (ConvertExt.ToDouble(dr["PAID_TO_YOU"], 0d));//实际到账金额
            entity.PayAmount = (ConvertExt.ToDouble(dr["RECEIVED_MONEY"], 0d));//收到货款
            entity.LoanAmount = (ConvertExt.ToDouble(dr["LOANAMOUNT"], 0d));//贷款总额
            entity.RefundAmount = (ConvertExt.ToDouble(dr["REFUND_AMOUNT"], 0d));//退款总额
            entity.InitOrderAmount = (ConvertExt.ToDouble(dr["INITORDERAMOUNT"], 0d));//总金额
            entity.PaymentMethod = (dr["PAYMENT_METHOD"].ToString());//支付方式
            entity.IBAN = dr["IBAN"].ToString();
            // Each date column is tested by its text first. A DBNull value prints as an empty
            // string, so the direct DateTime cast runs only when the database returned an actual
            // value.
            if (dr["ORDER_DATE_BEGIN"].ToString() != "")
            {
                entity.OrderBeginDate = (DateTime)dr["ORDER_DATE_BEGIN"];//下单时间
            }

            if (dr["PAYTIME"].ToString() != "")
            {
                entity.OrderPayTime = (DateTime)dr["PAYTIME"];//支付时间 
            }

            if (dr["REFUNDDATE"].ToString() != "")
            {
                entity.RefundDate = (DateTime)dr["REFUNDDATE"];//退款时间 
            }

            if (dr["EXPIREDDATE"].ToString() != "")
            {
                entity.ExpiredDate = (DateTime)dr["EXPIREDDATE"];//过期时间 
            }

            entity.RefundRemark = (dr["REFUND_REMARK"].ToString());//付款或退款原因 
            // ORDER_ONLINE_STATUS is always assigned, with 0 as the conversion default. The number
            // is cast straight to the enum, so a value with no matching member is still stored.
            entity.OrderState = (AliOrderState)(ConvertExt.ToInt32(dr["ORDER_ONLINE_STATUS"], 0));
            // NewOrderOnlineState is written only when its column has text, so a reused order
            // keeps its previous new state when the column is null.
            if (dr["NewOrderOnlineStatus"] != null && dr["NewOrderOnlineStatus"].ToString() != "")
            {
                entity.NewOrderOnlineState = (AliOrderState)(ConvertExt.ToInt32(dr["NewOrderOnlineStatus"], 0));
            }

            // Every order read through this method is marked as not deleted, whatever the row
            // holds.
            entity.IsDelete = false;
            entity.DetailAddress = (dr["DETAILADDRESS"].ToString());//详细地址 
            entity.DetailAddress1 = (dr["DETAILADDRESS1"].ToString());//详细地址 
            entity.City = (dr["CITY"].ToString());//城市 
            entity.CountryCode = (dr["COUNTY_CODE"].ToString());//国家代码 
            // This must come after the CountryCode assignment, because the English name is looked
            // up from that code; an unknown code gives null.
            entity.Country = GetCountrEnName(entity.CountryCode);
            entity.Province = (dr["PROVINCE"].ToString());//省份 
            entity.ZIP = (dr["ZIP"].ToString());//邮编 
            entity.ContactName = (dr["CONTACTNAME"].ToString());//收货人名称    



            entity.Mobile = (dr["MOBILE"].ToString());//收货人移动电话 
            entity.Fax = (dr["FAX"].ToString());//收货人固定电话、传真



            // Frozen and issue states come from byte columns and the fund state from an int
            // column, each cast directly to its enum.
            entity.FrozenStatus = (FrozenStatus)ConvertExt.ToByte(dr["FrozenStatus"], (byte)0);
            entity.IssueStatus = (IssueStatus)(ConvertExt.ToByte(dr["IssueStatus"], (byte)0));
            entity.FundStatus = (MoneyState)(ConvertExt.ToInt32(dr["FUNDSTATUS"], 0));
            entity.SellerOperatorLoginId = (dr["SellerOperatorId"].ToString());
            entity.SellerOperator = (dr["SellerOperator"].ToString());

            if (dr["SENDGOODSTIME"].ToString() != "")
            {
                entity.SendGoodsTime = (DateTime)dr["SENDGOODSTIME"];//预计发货时间  
            }



            if (dr["GmtTradeEnd"].ToString() != "")
            {
                entity.GmtTradeEnd = (DateTime)dr["GmtTradeEnd"];//交易结束时间 
            }

            if (dr["GmtModified"] != DBNull.Value && dr["GmtModified"].ToString() != "")
            {
                entity.GmtModified = (DateTime)dr["GmtModified"];//订单最后修改时间
            }

            entity.Memo = (dr["Mome"].ToString());//订单备注
            if (dr["OrderGmtReceived"].ToString() != "")
            {
                entity.OrderGmtReceived = (DateTime)dr["OrderGmtReceived"];//买家确认收到全部货物的时间 
            }

            // OrderReceivedStatus stays unchanged on DBNull, whereas the other text columns here
            // turn DBNull into an empty string.
            if (dr["OrderReceivedStatus"] != DBNull.Value)
            {
                entity.OrderReceivedStatus = (dr["OrderReceivedStatus"].ToString());//是否每条产品都确认收货 
            }

            entity.LocalRemark = (dr["LOCAL_REMARK"].ToString());//订单备注
            entity.PhoneCountry = (dr["PHONE_COUNTRY"].ToString());//收货人联系国家 
            entity.PhoneArea = (dr["PHONE_AREA"].ToString());//收货人联系区号 
            entity.PhoneNumber = (dr["PHONE_NUMBER"].ToString());//收货人联系电话

            // Issue, payment and total figures use decimal, while the order money fields above use
            // double.
            entity.IssueCount = ConvertExt.ToInt32(dr["IssueCount"], 0);
            entity.IssueAmount = ConvertExt.ToDecimal(dr["IssueAmount"], decimal.Zero);
            entity.PayCount = ConvertExt.ToInt32(dr["PayCount"], 0);
            entity.BuyerPayAmount = ConvertExt.ToDecimal(dr["BuyerPayAmount"], decimal.Zero);
            entity.TotalCount = ConvertExt.ToInt32(dr["TotalCount"], 0);
            entity.TotalAmount = ConvertExt.ToDecimal(dr["TotalAmount"], decimal.Zero);

            // Only the text true, in any letter case, sets IsCod; every other value, including 1
            // or an empty column, gives false.
            entity.IsCod = dr["IsCod"].ToString().ToLower() == "true" ? true : false;

            entity.DutyCpf = dr["DutyCpf"]?.ToString();
            entity.TaxAmount = ConvertExt.ToDouble(dr["TaxAmount"], 0d);
            entity.NoTaxAmount = ConvertExt.ToDouble(dr["NoTaxAmount"], 0d);

            return entity;
        }

        /// <summary>
        /// Resolves one mark token against the member mark catalogue and appends a copy to list
        /// when it matches. Tokens that do not match g, or whose id is not in the catalogue, add
        /// nothing.
        /// </summary>
        private static void GetMrak(MemberMark[] marks, string markStr, IList<MemberMark> list, Regex g, bool isOnline)
        {
            string mark = markStr;
            if (g.IsMatch(mark))
            {
                string dateTimeStr = "";
                string markIdStr = "";
                int markId = 0;
                // A token longer than 10 characters splits into a 10-character timestamp prefix
                // and a numeric mark id. For a 12-character token, characters 11 and 12, such as
                // 17, become markId 17. A shorter token is treated entirely as the id.
                if (mark.Length > 10)
                {
                    dateTimeStr = mark.Substring(0, 10);
                    markIdStr = mark.Substring(10);
                    markId = Convert.ToInt32(markIdStr);
                }
                else
                {
                    markId = Convert.ToInt32(mark);
                }
                MemberMark entityMark;
                // isOnline chooses which catalogue key the id is compared with: SeqId for online
                // marks, LocalSeqId for local ones. Only the first match is used.
                if (isOnline)
                {
                    entityMark = marks.FirstOrDefault(s => s.SeqId == markId);
                }
                else
                {
                    entityMark = marks.FirstOrDefault(s => s.LocalSeqId == markId);
                }

                if (entityMark != null)
                {
                    // A clone is added instead of the catalogue entry, so setting MarkDateTime
                    // below does not touch the shared catalogue object.
                    MemberMark cloneMark = entityMark.Clone(false);

                    if (!string.IsNullOrEmpty(dateTimeStr))
                    {
                        // The prefix is parsed with the yyMMddHHmm pattern: two-digit year, month,
                        // day, hour and minute.
                        DateTime dt = DateTime.ParseExact(dateTimeStr, "yyMMddHHmm", CultureInfo.CurrentCulture);
                        cloneMark.MarkDateTime = dt;
                    }
                    list.Add(cloneMark);
                }
            }
        }

        /// <summary>
        /// Scans countryList in order with a case-insensitive code comparison and returns the
        /// English name of the first match. It returns null when the list is null or no entry
        /// matches.
        /// </summary>
        public string GetCountrEnName(string countryCode)
        {
            if (countryList != null)
            {
                foreach (CountryCode country in countryList)
                {
                    if (string.Compare(country.Code, countryCode, true) == 0)
                    {
                        return country.EnName;
                    }
                }
            }
            return null;
        }

        AliOrderProduct getEntityProduct(DataRow dr, AliOrder order, IList<MemberAliLogisticsWay> logistics = null)
        {
            // Unit price, the line total taken from TOTAL_AMOUNT, quantity, image URL and the
            // custom flag must be known before the product is constructed, because the
            // AliOrderProduct constructor takes them.
            double UnitPrice = (ConvertExt.ToDouble(dr["UNITPRICE"], 0d));
            double Price = (ConvertExt.ToDouble(dr["TOTAL_AMOUNT"], 0d));
            int Quantity = (ConvertExt.ToInt32(dr["QUANTITY"], 0));
            long OrderId = (ConvertExt.ToInt64(dr["ORDER_ID"], 0L));
            string imageUrl = dr["PRODUCT_IMAGE_URL"].ToString();
            bool isCustomOrderPro = false;
            // The custom flag is parsed only when the column holds non-blank text. bool.Parse
            // accepts true or false in any letter case and throws on other text such as 1.
            if (!string.IsNullOrWhiteSpace(dr["isCustomOrderPro"].ToString()) && dr["IsCustomOrderPro"] != DBNull.Value)
            {
                isCustomOrderPro = bool.Parse(dr["IsCustomOrderPro"].ToString());
            }
            AliOrderProduct entity = new AliOrderProduct(order.CurrentShop, order, UnitPrice, Price, Quantity, imageUrl, isCustomOrderPro);

            entity.ID = (ConvertExt.ToInt32(dr["ID"], 0));
            entity.ProductID = (ConvertExt.ToInt64(dr["PRODUCT_ID"], 0L));
            entity.OldProductId = (ConvertExt.ToInt64(dr["OldProductId"], 0L));
            entity.FreightCommitDay = (ConvertExt.ToInt32(dr["FREIGHTCOMMITDAY"], 0));
            // TAGS holds a JSON array of strings. When deserialization fails, the exception is
            // swallowed and Tags keeps its value from the constructor.
            try
            {
                entity.Tags = JsonConvert.DeserializeObject<string[]>(dr["TAGS"].ToString());
            }
            catch { }
            // Any exception while reading this column is swallowed, so a row without
            // AfflicateFeeRate leaves the property unset.
            try
            {
                entity.AfflicateFeeRate = (dr["AfflicateFeeRate"].ToString());
            }
            catch { }
            entity.ProductRelativeImagePath = (dr["PRODUCT_IMAGE_PATH"].ToString());
            entity.ProductName = (dr["PRODUCT_NAME"].ToString());
            entity.StoreCode = (dr["STORECODE"].ToString());
            entity.Remark = (dr["REMARK"].ToString());
            entity.LotNum = (ConvertExt.ToInt32(dr["LOT_NUM"], 0));
            entity.ProductUnit = (dr["PRODUCT_UNIT"].ToString());
            string logisitcsWay = dr["LOGISTICS_NAME"].ToString(); //物流方式

            // This one logistics name is rewritten to its registered variant before lookup, so
            // rows stored under either name resolve to the same system way.
            if (logisitcsWay == "China Post Air Mail")
            {
                logisitcsWay = "China Post Registered Air Mail";
            }

            // Only system ways are searched, matching the row text against either ServiceName or
            // DisplayName without regard to letter case. If nothing matches, a new system way is
            // built with both names set to the row text. Without a logistics list, Logistics is
            // not set at all.
            if (logistics != null)
            {
                entity.Logistics = logistics.FirstOrDefault(s => s.IsSystem && (string.Compare(s.ServiceName, logisitcsWay, true) == 0 || string.Compare(s.DisplayName, logisitcsWay, true) == 0));
                if (entity.Logistics == null)
                {
                    entity.Logistics = new MemberAliLogisticsWay()
                    {
                        DisplayName = logisitcsWay,
                        ServiceName = logisitcsWay,
                        IsSystem = true
                    };
                }
            }
            entity.ProductSnapUrl = (dr["PRODUCT_SNAPURL"].ToString());
            entity.DeliveryTime = dr["DELIVERYTIME"].ToString();
            entity.SKU = dr["SKU"].ToString();
            entity.ChildId = ConvertExt.ToInt64(dr["ChildId"], 0L);
            entity.OrderSortId = ConvertExt.ToInt32(dr["OrderSortId"], 0);
            entity.SellerOperator = dr["SellerOperator"].ToString();
            entity.CategoryId = ConvertExt.ToInt64(dr["CategoryId"], 0L);
            entity.UnitCost = ConvertExt.ToDouble(dr["UnitCost"], 0d);
            // UnitWeight and DeclaredWeight use the ConvertExt overload that takes no explicit
            // default, unlike the neighbouring numeric columns.
            entity.UnitWeight = ConvertExt.ToDouble(dr["UnitWeight"]);
            entity.PackageWidth = ConvertExt.ToInt32(dr["PackageWidth"], 0);
            entity.PackageLength = ConvertExt.ToInt32(dr["PackageLength"], 0);
            entity.PackageHeight = ConvertExt.ToInt32(dr["PackageHeight"], 0);
            entity.DeclaredValue = ConvertExt.ToDouble(dr["DeclaredValue"], 0d);
            entity.DeclaredWeight = ConvertExt.ToDouble(dr["DeclaredWeight"]);
            entity.CHDeclareName = dr["CHDeclareName"].ToString();
            entity.ENDeclareName = dr["ENDeclareName"].ToString();
            entity.IsPureBattery = ConvertExt.ToBoolean(dr["IsPureBattery"], false);
            entity.IsLiquid = ConvertExt.ToBoolean(dr["IsLiquid"], false);
            entity.IsBattery = ConvertExt.ToBoolean(dr["IsBattery"], false);
            entity.IsBreakable = ConvertExt.ToBoolean(dr["IsBreakable"], false);
            entity.ContainsSpecialGoods = ConvertExt.ToBoolean(dr["ContainsSpecialGoods"], false);
            // The declaration JSON is handed to SetDeclare only when the column is neither DBNull
            // nor empty.
            if (!(dr["DeclareJson"] is System.DBNull) && dr["DeclareJson"].ToString() != "")
            {
                entity.SetDeclare(dr["DeclareJson"].ToString());
            }
            // Here SendGoodsOperator is read as a byte and cast, whereas the packet mapper parses
            // the same column name with Enum.Parse.
            entity.SendGoodsOperator = (SendGoodsOperator)ConvertExt.ToByte(dr["SendGoodsOperator"], (byte)0);
            entity.AlreadyTaxed = (AlreadyTaxedType)ConvertExt.ToByte(dr["AlreadyTaxed"], (byte)0);
            return entity;
        }

        /// <summary>
        /// Builds a shipment packet tied to order. The logistics list resolves the packet's
        /// logistics way the same way as in getEntityProduct, but with an extra match on the
        /// display and service name pair.
        /// </summary>
        OrderPacketInfo getEntityOrderPacket(DataRow dr, AliOrder order, IList<MemberAliLogisticsWay> logistics)
        {
            var entity = new OrderPacketInfo(order);
            // A null row gives a packet that only carries its order link, with every other
            // property left at its constructor value.
            if (dr != null)
            {
                entity.PackageID = (ConvertExt.ToInt64(dr["PACKAGEID"], 0L));
                entity.PackageCode = dr["PACKAGE_CODE"].ToString();//包裹code
                entity.ThirdpartyLogistics = dr["THIRDPARTY_LOGISTICS"].ToString();//线上物流服务商

                var displayName = dr["LOGISTICS_DISPLAY_NAME"].ToString();
                var serviceName = dr["LOGISTICS_SERVICE_NAME"].ToString();

                if (!string.IsNullOrEmpty(serviceName))
                {
                    if (logistics != null)
                    {
                        // The first way in list order that passes either test wins: the display
                        // and service names both match, or it is a system way with the same
                        // service name. Example: a custom way (A, S) and a system way (B, S) are
                        // listed, and the row holds (C, S). The custom way fails the first test
                        // and is not a system way, so the system way (B, S) is returned.
                        var log = logistics.FirstOrDefault(s => (string.Compare(s.DisplayName, displayName, true) == 0 && string.Compare(s.ServiceName, serviceName, true) == 0) || (s.IsSystem && string.Compare(s.ServiceName, serviceName, true) == 0));

                        if (log == null)
                        {
                            entity.Logistics = new MemberAliLogisticsWay() { ServiceName = serviceName, DisplayName = displayName, IsSystem = true };
                        }
                        else
                        {
                            entity.Logistics = log;
                        }
                    }
                }

                entity.GoodsSendTime = ConvertExt.ToDateTime(dr["GOODSSENDTIME"]);
                entity.TrackingNumber = dr["TRACKINGNUMBER"].ToString();
                entity.OldTrackingNumber = dr["OldTrackingNumber"].ToString();
                entity.TrackingWebsite = dr["TRACKING_WEBSITE"].ToString();
                entity.LogisticsCarrier = dr["LogisticsCarrier"].ToString();
                entity.ActualCarrier = dr["ActualCarrier"].ToString();
                entity.ReceiveStatus = dr["RECEIVESTATUS"].ToString();
                if (dr["GmtReceived"] != DBNull.Value)
                {
                    entity.GmtReceived = ConvertExt.ToDateTime(dr["GmtReceived"]);
                }
                entity.Memo = (dr["MEMO"].ToString());
                entity.Freight = (ConvertExt.ToDouble(dr["FREIGHT"]));
                entity.DeclareValue = ConvertExt.ToDouble(dr["DeclareValue"], 0d);
                entity.Weight = (ConvertExt.ToDouble(dr["WEIGHT"]));
                entity.PostAccountId = dr["PostAccountId"].ToString();
                if (dr["TrackingExpirationTime"].ToString() != "")
                {
                    entity.TrackingExpirationTime = (DateTime)dr["TrackingExpirationTime"];
                }
                entity.PostAccountName = dr["PostAccountName"].ToString();
                entity.PostAccountAddress = dr["PostAccountAddress"].ToString();
                entity.ReturnPostOffice = dr["ReturnPostOffice"].ToString();
                entity.ErrorMessage = dr["ERROR_MESSAGE"].ToString();
                entity.IsReceipt = ConvertExt.ToBoolean(dr["IsReceipt"]) == true;
                entity.SubmitSuccessOrders = dr["SUBMIT_SUCCESS_ORDERS"].ToString();
                entity.DeliveryCount = ConvertExt.ToInt32(dr["DeliveryCount"], 0);
                entity.LogisticsChannel = dr["LogisticsChannel"].ToString();
                // LogisticsCompany is parsed with Enum.Parse, which accepts a member name or a
                // numeric string. Text that is neither throws, and nothing here catches it.
                if (dr["LogisticsCompany"] != DBNull.Value && !string.IsNullOrWhiteSpace(dr["LogisticsCompany"].ToString()))
                {
                    entity.LogisticsCompany = (JSON.GTA.Logistics.LogisticsCompany)Enum.Parse(typeof(JSON.GTA.Logistics.LogisticsCompany), dr["LogisticsCompany"].ToString());
                }
                entity.LogisticsClientAccountId = ConvertExt.ToInt64(dr["LogisticsClientAccountId"], 0L);
                entity.FreightCurrency = dr["FreightCurrency"]?.ToString();
                // Blank text sets operator 0. Text that Enum.Parse rejects is caught, which leaves
                // the packet's previous SendGoodsOperator in place.
                try
                {
                    entity.SendGoodsOperator = (string.IsNullOrWhiteSpace(dr["SendGoodsOperator"].ToString())) ? 0 : (SendGoodsOperator)Enum.Parse(typeof(SendGoodsOperator), dr["SendGoodsOperator"].ToString());
                }
                catch
                {

                }
                
                // When LogisticsJson is DBNull or empty, the preferred channel, domestic leg,
                // addresses and goods flags are read from their own columns. Otherwise the JSON
                // text goes to SetPackageForJsonString and those columns are not read.
                if (dr["LogisticsJson"] is DBNull || dr["LogisticsJson"].ToString() == "")
                {
                    entity.PreferredChannel = dr["PreferredChannel"].ToString();
                    entity.EstimateFreight = ConvertExt.ToDouble(dr["EstimateFreight"], 0d);
                    entity.DomesticTrackingNo = dr["DomesticTrackingNo"].ToString();
                    if (dr["DomesticLogisticsCompanyId"] != DBNull.Value)
                    {
                        entity.DomesticLogisticsCompanyId = ConvertExt.ToInt64(dr["DomesticLogisticsCompanyId"], 0L);
                    }
                    entity.DomesticLogisticsCompany = dr["DomesticLogisticsCompany"].ToString();
                    // IsRefund holds the name or number of an UndeliverableDecision member and is
                    // parsed only when the column is neither DBNull nor empty.
                    if (!(dr["IsRefund"] is System.DBNull) && dr["IsRefund"].ToString() != "")
                    {
                        entity.IsRefund = (JSON.GTA.Entity.Warehouse.UndeliverableDecision)Enum.Parse(typeof(JSON.GTA.Entity.Warehouse.UndeliverableDecision), dr["IsRefund"].ToString());
                    }
                    entity.IsPickup = ConvertExt.ToBoolean(dr["IsPickup"], false);
                    entity.IsContainsBattery = ConvertExt.ToBoolean(dr["IsContainsBattery"], false);
                    entity.IsBreakable = ConvertExt.ToBoolean(dr["IsBreakable"], false);
                    entity.ContainsSpecialGoods = ConvertExt.ToBoolean(dr["ContainsSpecialGoods"], false);
                    entity.IsAneroidMarkup = ConvertExt.ToBoolean(dr["IsAneroidMarkup"], false);
                    entity.IsOnlyBattery = ConvertExt.ToBoolean(dr["IsOnlyBattery"], false);
                    entity.SenderAddress = ConvertExt.ToInt64(dr["SenderAddress"], 0L);
                    entity.PickUpAddress = ConvertExt.ToInt64(dr["PickUpAddress"], 0L);
                    entity.RefundAddress = ConvertExt.ToInt64(dr["RefundAddress"], 0L);
                }
                else
                {
                    entity.SetPackageForJsonString(dr["LogisticsJson"].ToString());
                }

                if (dr["LOGISTICS_ONLINEDELIVERYTIME"] != DBNull.Value)
                {
                    entity.LogisticsOnlineDeliveryTime = ConvertExt.ToDateTime(dr["LOGISTICS_ONLINEDELIVERYTIME"]);
                }
            }
            return entity;
        }



        /// <summary>
        ///从DataRow中获取买家信息
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="dr">数据行</param>
        /// <returns></returns>
        BuyerPersonInfo getEntityPersonInfo(OnlineShop currentShop, DataRow dr)
        {
            // A null row returns null. Otherwise a buyer is always returned with a non-null Group.
            if (dr != null)
            {
                long groupId;
                BuyerPersonInfo entity = new BuyerPersonInfo(currentShop);

                entity.LoginId = (dr["LOGINID"].ToString());
                entity.FirstName = (dr["FIRSTNAME"].ToString());
                entity.LastName = (dr["LASTNAME"].ToString());
                entity.CountryCode = (dr["COUNTRY"].ToString());//买家国家简码     
                entity.Email = (dr["EMAIL"].ToString());
                entity.AccountLevel = dr["AccountLevel"].ToString();
                int blackListCount = 0;
                // TryParse sets blackListCount to 0 on failure. So blank text leaves
                // BlackListCount untouched, while non-numeric text such as abc assigns 0.
                Int32.TryParse(dr["BlackListCount"].ToString(), out blackListCount);
                if (!string.IsNullOrWhiteSpace(dr["BlackListCount"].ToString()))
                {
                    entity.BlackListCount = blackListCount;
                }
                // A parsable GroupId is looked up in the shop's buyer groups from BuyerGroupDAL,
                // and the first group with that id is used.
                if (long.TryParse(dr["GroupId"].ToString(), out groupId))
                {
                    entity.Group = BuyerGroupDAL.CreateInstance(currentShop).Datas.FirstOrDefault(d => d.GroupId == groupId);
                }

                // An unparsable GroupId or an id with no matching group falls back to
                // AliBuyerGroup.Ungrouped.
                if (entity.Group == null)
                {
                    entity.Group = AliBuyerGroup.Ungrouped;
                }

                return entity;
            }

            return null;
        }

        /// <summary>
        /// Ties a packet row to one of the order products already mapped for the same orders. It
        /// returns null for a null row or when no product matches, so callers must skip null
        /// entries.
        /// </summary>
        PacketOrderProduct GetEntityPacketOrderProduct(OnlineShop currentShop, DataRow dr, OrderPacketInfo packet, AliOrderProduct[] orderProducts)
        {
            if (dr == null)
            {
                return null;
            }
            int Quantity = (ConvertExt.ToInt32(dr["QUANTITY"], 0));
            long OrderId = (ConvertExt.ToInt64(dr["ORDER_ID"], 0L));
            long ProductId = (ConvertExt.ToInt64(dr["PRODUCTID"], 0L));
            string StoreCode = dr["STORECODE"].ToString();
            var isSubmitSuccess = ConvertExt.ToBoolean(dr["IsSubmitSuccess"], false);
            var json = dr["SKU"].ToString();
            var sku = AliOrderProduct.SkuDeserialize(json);
            // A product matches only when order id, product id, store code and SKU all agree. The
            // row's SKU JSON is deserialized first and compared with each product's AnalyzeSku
            // through SkuEntity.Compare.
            var product = orderProducts.FirstOrDefault(s => s.OrderID == OrderId && s.ProductID == ProductId && s.StoreCode == StoreCode && SkuEntity.Compare(s.AnalyzeSku, sku));
            if (product == null)
            {
                // An unmatched packet product is logged at info level with the packet code, the
                // serialized candidate products and the row values, and is then dropped.
                LogExtensions.Info(Logger, (string.Format("包裹产品无法匹配！包裹号：{0}; 订单产品：{1},包裹产品信息：数量：{2} 订单号：{3} 产品iD：{4} SKU：{5} 规格信息：{6} 是否提交：{7}", packet.PackageCode, JsonConvert.SerializeObject(orderProducts), Quantity, OrderId, ProductId, StoreCode, json, isSubmitSuccess)));
                return null;
            }
            else
            {
                return new PacketOrderProduct(currentShop, packet, product, Quantity)
                {
                    IsSubmitSuccess = isSubmitSuccess,
                    ID = ConvertExt.ToInt64(dr["ID"], 0L),
                    OutOfStockNum = ConvertExt.ToInt32(dr["OUTOFSTOCK_NUM"], 0)
                };
            }
        }
    }
}
