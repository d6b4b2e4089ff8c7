/*
 * Gives the AliExpress databases their tables without any caller asking for them. A module
 * initializer subscribes to the process-wide SQLiteConnection.Changed event. The handler filters
 * each connection by its resolved file path and by whether a frame of this assembly is on the call
 * stack. For a matching connection, the Opening event creates the file's folder and the Opened
 * event runs the whole Sql script on that same connection. The ensured set, locked on itself,
 * records each full path once the script has run, so later opens of that file in this process skip
 * the script.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// The tables the AliExpress data layer reads and writes, made when missing the first time the layer's own code opens one of its
    /// databases: the databases of the shops it is given under Data\Shop\ (not the yearly archive files, which ArchiveDAL
    /// makes itself) and the shared files of DatabaseInfo. Each database gets every table; those it does not use stay empty.
    /// </summary>
    public static class AliSchema
    {
        /// <summary>
        /// Every statement is create table if not exists, so running the script on a database that
        /// already has some or all tables only adds the missing ones. A column added to a statement
        /// here never reaches a table that already exists. Columns with no declared type store
        /// values as they were bound, while datetime and boolean columns get numeric affinity. An
        /// integer primary key autoincrement column is the rowid and never reuses a deleted id.
        /// Index and Level are bracketed because they are SQL keywords. The whole text runs as one
        /// command.
        /// </summary>
        public const string Sql = @"
create table if not exists AliAttributeMapping(CateId, SourceAttrName, SourceAttrValue, TargetAttrId, TargetAttrValue, UpdateTime datetime, primary key(CateId,SourceAttrName,SourceAttrValue));
create table if not exists AliBuyerGroup(GroupId integer primary key autoincrement, GroupName, GroupDesc, CountryCodes, IsAutoGroup boolean);
create table if not exists AliCategoryMapping(SourceCateName, TargetCateId, primary key(SourceCateName));
create table if not exists AliImage2(ImageId, DisplayName, Url, Height, Width, FileSize, ReferenceCount, GroupId integer, Sort, primary key(ImageId));
create table if not exists AliIssueProcessDTO(ProcessID, IssueID integer, GmtCreate datetime, GmtModified datetime, Version, BuyerAliid, SellerAliid, OrderId integer, RefundMoney, RefundMoneyPost, IsDefault boolean, SolutionOwner, Content, LogisticsFeeBearRole, SolutionType, ReachedTime datetime, Status, ReachedType, BuyerAcceptTime datetime, SellerAcceptTime datetime, LogisticsFeeAmount, LogisticsFeeAmountCurrency, primary key(ProcessID));
create table if not exists AliNationalQuoteTemplate(SeqId integer primary key autoincrement, CategoryId integer, CategoryName, TempName, ConfigurationType, IsConverPrice boolean, IsSelectCategory boolean, Attrs);
create table if not exists AliOnlineDelivery2(PackerId, Seller, SellerPhone, WarehouseOrderId, IntlTrackingNumber, IntlShippingWayId, IntlShippingWayName, IntlWarehouse, InlandTrackingNumber, InlandShippingWay, HasBattery boolean, HasAneroidMarkup boolean, ChannelCode, LPNumber, DeclareDetails, CreateTime datetime, LogisticsFee, TradeOrderId, PrintPresorting boolean, PresortingCode, ZoningCode, SendAddressId, PickAddressId, RefundAddressId, IsPickup boolean, IsRefund, FreightCurrency, PickupType, primary key(PackerId));
create table if not exists AliOperatingRecord(OrderID integer, OperatingDatetime datetime, OperatingFunction, OperationDetails);
create table if not exists AliOrderDeleteRecord(OrderId integer, primary key(OrderId));
create table if not exists AliOrderForecasRecord(SeqId integer primary key autoincrement, PacketId, OrderId integer, ShopId, Tracking, ForecasStatus, SourceLogisticsServiceName, TargeLogisticsComplany, TargeLogisticsComplanyCode, LogisticsAccountId, TargeCountry, ForecasTime datetime, ErrorMessage);
create table if not exists AliOrderOaidRecord(OrderId integer, Oaid, AddressJson, UpdateTime datetime, primary key(OrderId));
create table if not exists AliPackageTrackRecord(PackageId integer, PackageCode, TrackingNumber, LogisticsService, SendType, UpdateTime datetime, primary key(PackageId));
create table if not exists AliProductCustomProperty(ProductLocalId integer, SerialNumber, AttrName, AttrValue);
create table if not exists AliProductGroup(GroupId integer, GroupName, ParentGroupId, Sort, primary key(GroupId));
create table if not exists AliProductProperty(ProductLocalId integer, SerialNumber, AttrNameId, AttrName, AttrValueId, AttrValue, AttrValueUnit, AttrValueStart, AttrValueEnd);
create table if not exists AliSubmitRecord(PackageID integer, OrderID integer, WarehouseOrderId, TrackingNumber, CreateDatetime datetime, DataJson);
create table if not exists ALI_BUYER_PERSONINFO(BlackListCount, GroupId integer, LOGINID, FIRSTNAME, LASTNAME, COUNTRY, EMAIL, AccountLevel, MsgCount, MsgReadCount, primary key(LOGINID));
create table if not exists ALI_FREIGHT_TEMPLATE(TEMPLATE_ID integer, NAME, IS_DEFAULT boolean, primary key(TEMPLATE_ID));
create table if not exists ALI_ORDER_Archive(OrderId integer, MERGEFLAG boolean, OWNID integer, CountryCode, BuyerPersonName, CreateTime datetime, PayAmount, CurrencyCode, OrderBeginDate datetime, OrderPayTime datetime, TrackingNumber);
create table if not exists ALI_ORDER_INFO(ID integer primary key autoincrement, MERGEFLAG boolean, OWNID integer, LOCALSTATE integer, ORDER_ID integer, PRODUCT_AMOUNT, SHIPPING_COST, ADJUST_PRICE, ORDERAMOUNT, ESCROW_FEE, PAID_TO_YOU, RECEIVED_MONEY, PAYMENT_METHOD, IBAN, ORDER_DATE_BEGIN datetime, PAYTIME datetime, REFUNDDATE datetime, EXPIREDDATE datetime, REFUND_AMOUNT, REFUND_REMARK, ORDER_ONLINE_STATUS, NewOrderOnlineStatus, SellerOperatorId, SellerOperator, LOANSTATUS, LOANTIME datetime, LOANAMOUNT, DETAILADDRESS, DETAILADDRESS1, CITY, PROVINCE, COUNTY, ZIP, CONTACTNAME, MOBILE, FAX, INITORDERAMOUNT, FROZENSTATUS, IssueStatus, FUNDSTATUS, SENDGOODSTIME datetime, OrderGmtReceived datetime, OrderReceivedStatus, BUYER_LOGINID, PHONE_COUNTRY, PHONE_AREA, PHONE_NUMBER, IS_DELETE boolean, COUNTY_CODE, LOCAL_REMARK, MsgCount, MsgReadCount, GmtTradeEnd datetime, EstimateFreight, CurrencyCode, Symbol, GmtModified datetime, Mome, IsCod boolean, DutyCpf, TaxAmount, NoTaxAmount, Oaid, EuVat, EXCEPTIONINFO, IsException boolean, BuyerPayAmount, IssueAmount, IssueCount, PayCount, TotalAmount, TotalCount);
create table if not exists ali_order_packet(PACKAGEID integer primary key autoincrement, ORDER_AUTOID integer, PACKAGE_CODE, LOGISTICS_DISPLAY_NAME, LOGISTICS_SERVICE_NAME, GOODSSENDTIME datetime, LOGISTICS_ONLINEDELIVERYTIME datetime, TRACKINGNUMBER, TRACKING_WEBSITE, LogisticsCarrier, RECEIVESTATUS, GmtReceived datetime, GENERATE_DATETIME datetime, MEMO, THIRDPARTY_LOGISTICS, ERROR_MESSAGE, SUBMIT_SUCCESS_ORDERS, ISSUBMIT boolean, WEIGHT, FREIGHT, DeclareValue, PostAccountId, PostAccountName, PostAccountAddress, ReturnPostOffice, DeliveryCount, LogisticsJson, SendGoodsOperator, FreightCurrency, OldTrackingNumber, IsReceipt boolean, ActualCarrier, TrackingExpirationTime datetime, LogisticsCompany, LogisticsChannel, LogisticsClientAccountId, IsInsure boolean, InsuranceValue, IsAneroidMarkup boolean, IsContainsBattery boolean, IsOnlyBattery boolean, IsPickup boolean, IsRefund, PickUpAddress, RefundAddress, SenderAddress, PreferredChannel, DomesticLogisticsCompany, DomesticLogisticsCompanyId, DomesticTrackingNo, EstimateFreight, ContainsSpecialGoods boolean, IsBreakable boolean);
create table if not exists ALI_ORDER_PRODUCT(ID integer primary key autoincrement, AlreadyTaxed, PRODUCT_IMAGE_URL, TAGS, ORDER_ID integer, REMARK, LOGISTICS_NAME, LOT_NUM, TOTAL_AMOUNT, PRODUCT_SNAPURL, SKU, DELIVERYTIME, PRODUCT_ID integer, PRODUCT_IMAGE_PATH, PRODUCT_NAME, FREIGHTCOMMITDAY, STORECODE, UNITPRICE, QUANTITY integer, PRODUCT_UNIT, ChildId integer, OrderSortId, SellerOperator, UnitWeight, CategoryId integer, UnitCost, PackageWidth, PackageLength, PackageHeight, ENDeclareName, CHDeclareName, DeclaredValue, DeclaredWeight, DeclareJson, AfflicateFeeRate, IsCustomOrderPro boolean, SendGoodsOperator, IsBattery boolean, IsLiquid boolean, IsPureBattery boolean, IsBreakable boolean, ContainsSpecialGoods boolean, OldProductId, SOURCE_URL, IsSubmitSuccess boolean, OUTOFSTOCK_NUM);
create table if not exists ALI_PACKET_PRODUCT(ID integer primary key autoincrement, PACKET_ID integer, ORDER_ID integer, PRODUCTID integer, STORECODE, SKU, QUANTITY integer, OUTOFSTOCK_NUM, IsSubmitSuccess boolean);
create table if not exists ali_product(PRO_LOCAL_ID integer primary key autoincrement, SubjectList, LOCAL_STATE integer, UPDATE_DATE datetime, SUBJECT, TitleDiagnosis, TranslationApiName, ERROR_MESSAGE, Diagnosis, Mark, NationalQuoteJson, MarketImages, ONLINE_STATE, WS_OFFLINE_DATE datetime, OFFLINE_REASON, PRODUCT_ID integer, GroupIds, PRODUCT_PRICE, DiscountPrice, IpmSkuStock, TEMPLATE_ID integer, IMAGES, ImageURLs, PRODUCT_UNIT, PACKAGE_TYPE, LOT_NUM, PACKAGE_WIDTH, DETAIL, PACKAGE_HEIGHT, GROSS_WEIGHT, IS_PACK_SELL boolean, BASE_UNIT, ADD_UNIT, ADD_WEIGHT, WS_VALID_NUM, BULK_ORDER, BULK_DISCOUNT, DELIVERY_TIME, CATEGORY_ID integer, KEYWORD, MORE_KEYWORDS1, MORE_KEYWORDS2, IS_BULK boolean, PACKAGE_LENGTH, SKU_CODE, GMT_CREATE datetime, IS_TAOBAO boolean, IS_ALIBABA boolean, MAX_PRICE, MaxDiscountPrice, MIN_PRICE, MinDiscountPrice, SOURCE, REMARK, PROMISETEMPLATEID, NAME_OF_PART, SizeChartId, ReduceStrategy, MediaId, DRPID, MobileDetail, DetailSourceList, BrandName, ProductPlaceName, ModelName, GmtModified datetime, ProductIdentity, Activitys, Locale, VideoInfos, VideoUrl, ReportDictionary, Currency, SelectNationalQuoteType, ErrorImages, QualificationStruct, MsrEuId, MsrEuName, CarCascadeDatas, CREATE_DATE datetime);
create table if not exists ALI_PRODUCT_CATEGORY(CATEGORY_ID integer, CATEGORY_ISLEAF boolean, NAME, Features, primary key(CATEGORY_ID));
create table if not exists ALI_PRODUCT_CATEGORYATTRIBUTE_TEMPLATE(CATEGORYID integer, TEMPLATENAME, CATEGORYATTRIBUTE, UPDATETIME datetime, TEMPLATE_TYPE, primary key(CATEGORYID,TEMPLATENAME));
create table if not exists ALI_PRODUCT_CATEGORYSKU(CATEGORYID integer, SKU, primary key(CATEGORYID));
create table if not exists ALI_PRODUCT_CATEGORY_LEVEL(CATEGORY_ID integer, CATEGORY_PARENTID integer, ORDER_NUM integer, primary key(CATEGORY_ID));
create table if not exists ALI_PRODUCT_MODULEINFO(MODULE_ID, MODULE_NAME, MODULE_TYPE, MODULE_STATUS, MODULE_CONTENTS, DISPLAY_CONTENT, MODIFIED_DATE datetime, CREATEDDATE datetime, primary key(MODULE_ID));
create table if not exists ALI_PRODUCT_REFRENCE2(Id integer primary key autoincrement, ProLocalId integer, PRODUCT_ID integer, TRADE_NAME, REMARK, UPDATETIME datetime, COSTPRICE, DECLARE_PRICE, TRADENAMECN, DECLARE_WEIGHT, IsBattery boolean, IsLiquid boolean, IsPureBattery boolean, IsBreakable boolean, ContainsSpecialGoods boolean, HsCode);
create table if not exists ALI_PRODUCT_SKU(ID integer primary key autoincrement, PRO_LOCAL_ID integer, SKU_PRICE, SkuDiscountPrice, SKU_CODE, SKU_PROPERTIES, IpmSkuStock, ORDER_NUM integer);
create table if not exists ALI_PRODUCT_SOURCE(ID integer, TITLE, URI, REMARK, PRODUCTID integer, StateName, StateEnabled boolean, [Index], ProLocalId integer, primary key(ID));
create table if not exists ALI_PROMISETEMPLATE(ID integer, NAME, primary key(ID));
create table if not exists ALI_SKU_PROPERTY(PRO_LOCAL_ID integer, SKU_PROPERTY_ID, ATTR_ID, PROPERTY_VALUE_ID, DEFINITION_NAME, SKU_IMAGE, SkuImageURL, SkuImages, ORDER_NUM integer);
create table if not exists BuyerLevels(BuyerLoginCn, [Level], UpdateTime datetime, primary key(BuyerLoginCn));
create table if not exists issueInfo(IssueID integer, ShopID, OrderID integer, ChildOrderID, IssueStatus, GmtModified datetime, GmtCreate datetime, LimitRefundAmount, LimitRefundLocalAmount, BuyerName, BuyerID, Country, CountryName, ProductID integer, ProductName, ProductImageURI, ProductURI, ProductAmount, ProductQuantity, SkuCode, SkuProperties, ProductSellerOperator, ProductUnit, LotNum, ReasonChinese, ReasonEnglish, LimitRefundAmountCurrencyCode, Mark, BuyerPhone, BuyerMobile, TrackNumber, LogisticsType, AfterSaleWarranty, BuyerReturnLogisticsCompany, BuyerReturnLogisticsLpNo, SendGoodsTime datetime, ExpiredDate datetime, ReceiptCountry, ActualRefundAmount, LocalRemake, primary key(IssueID));
create table if not exists OrderRules(OrderRulesID integer primary key autoincrement, Name, State, Priority, ConditionsID, Products, Tags, Notes);
create table if not exists PackageRecord(ID integer primary key autoincrement, ReceiptRecordID integer, PackagerID, OrderNumber, LPLNumber, LanShouWarehouse, TransferOfWarehouse, Weight, ShopID, MaxState, MinState, ExceptionCode);
create table if not exists ProductImgRecords(SourceKey, SmtUrl, CreateTime datetime, SmtImgKey);
create table if not exists ProEverydayBusiness(ProductLocalID integer, ProductID integer, Day datetime, RefundAmt, ExpCnt, TotalPv, SrhClickRate, CookieCnt, StoreOldCookieCnt, AvgStayTime, OrderCnt, OrderByrCnt, VstCrtByrRate, PayAmt, StoreOldBuyerCrtCnt, StoreOldOrderBuyerCnt, OldVstCrtByrRate, StoreOldBuyerPayamt, PayOrderCnt, PayByrCnt, StoreOldBuyerPayCnt, StoreOldBuyerCnt, RiskAmt, ClickGwcCnt, ClickGwcByrCnt, ClickScjCnt, ClickScjByrCnt, primary key(ProductLocalID,Day));
create table if not exists ReceiptRecord(ID integer primary key autoincrement, HandoverOrderId, TrackingNumber, State, HandoverContentCode, HandoverContentId, CurrentID, PackageCount, EstimateWeight, PracticalWeight, EstimatePrice, PracticalPrice, CreateTime datetime, LanShouTime datetime, PickupAddressID, ReturnAddressID, MemberID, Quantity integer, AppointmentType, DomesticTrackingNo, DomesticLogisticsCompanyId, DomesticLogisticsCompany);";

        /// <summary>
        /// Full paths that have had the script run in this process, compared case-insensitively, so
        /// paths differing only in letter case count as one file. It is also the lock object for
        /// both checks in OnConnectionChanged. It is never cleared, so a file deleted and made
        /// again while the process runs does not get the script again from this handler.
        /// </summary>
        private static readonly HashSet<string> ensured = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The path strings are taken from DatabaseInfo when AliSchema's static fields initialise.
        /// IsAliDatabase turns each into a full path at every call.
        /// </summary>
        private static readonly string[] sharedFiles =
        {
            DatabaseInfo.SettingDB.FilePath, DatabaseInfo.IssueDB.FilePath, DatabaseInfo.ReceiptRecordDB.FilePath, DatabaseInfo.AliForecasRecordDB.FilePath,
            DatabaseInfo.AliOaidInfo.FilePath, DatabaseInfo.AliBuyerLevel.FilePath, DatabaseInfo.AliMappingDB.FilePath
        };

        /// <summary>
        /// Runs when the data layer's assembly loads, before any of its connections opens.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            // Changed is a static event raised for every SQLiteConnection in the process,
            // whichever code creates it, so the handler has to filter out connections that are not
            // this layer's.
            SQLiteConnection.Changed += OnConnectionChanged;
        }

        /// <summary>
        /// Sees both events of one open in turn: Opening before the file is opened and Opened after
        /// it, when the connection can run the script. Every other event type returns at once.
        /// </summary>
        private static void OnConnectionChanged(object sender, ConnectionEventArgs e)
        {
            // Changed passes the connection as sender; a sender of any other kind is ignored.
            var connection = sender as SQLiteConnection;
            if (connection == null || (e.EventType != SQLiteConnectionEventType.Opening && e.EventType != SQLiteConnectionEventType.Opened))
                return;
            string path;
            // Makes the Data Source a full path so it matches sharedFiles and the ensured set
            // whatever form the caller wrote. A data source that GetFullPath rejects with
            // ArgumentException (including a null one) or NotSupportedException skips the
            // connection rather than failing the open. Other exceptions still propagate.
            try { path = Path.GetFullPath(new SQLiteConnectionStringBuilder(connection.ConnectionString).DataSource); }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException) { return; }
            lock (ensured)
            {
                // The path checks come first, so a file outside the Ali layout, or one already
                // ensured, returns before the stack walk. HashSet is not thread-safe, hence the
                // lock while another thread may be adding to it.
                if (!IsAliDatabase(path) || ensured.Contains(path) || !OpenedByThisLayer())
                    return;
            }
            // At Opening the file may not exist yet. SQLite can create a missing database file but
            // not its folders, so the folder (for example Data\Shop\123) is made here.
            // CreateDirectory does nothing if the folder already exists.
            if (e.EventType == SQLiteConnectionEventType.Opening)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                return;
            }
            lock (ensured)
            {
                // Checked again under a second lock, because between the two events another thread
                // may have opened the same file and already run the script. Holding the lock while
                // the script runs makes other first opens wait until the path is recorded. If the
                // script throws, the path is not added, so a later open runs the script again.
                if (ensured.Contains(path))
                    return;
                using (var command = new SQLiteCommand(Sql, connection))
                    command.ExecuteNonQuery();
                ensured.Add(path);
            }
        }

        /// <summary>
        /// Whether the connection is opened from this layer's code, not by another part that opens the same files.
        /// </summary>
        private static bool OpenedByThisLayer()
        {
            // Answers true if any frame on the current stack belongs to a type of this assembly
            // other than AliSchema itself. AliSchema's own frames, this method and the handler,
            // are on the stack on every call and would otherwise match every connection. A
            // connection opened by another assembly with no frame of this layer beneath it gets no
            // tables. The null checks skip frames that carry no method information.
            var layer = typeof(AliSchema).Assembly;
            return new System.Diagnostics.StackTrace().GetFrames().Any(f => f.GetMethod()?.DeclaringType?.Assembly == layer && f.GetMethod().DeclaringType != typeof(AliSchema));
        }

        /// <summary>
        /// A path qualifies in one of two ways. It can be one of the shared files, compared
        /// case-insensitively by full path. Or it can run through Data then Shop with at least one
        /// segment after Shop, and have no segment named Archive. Example:
        /// C:\App\Data\Shop\123\Order.db splits into C:, App, Data, Shop, 123, Order.db. The last
        /// Shop is at index 3, index 2 is Data, index 4 exists and no Archive appears, so it
        /// passes.
        /// </summary>
        private static bool IsAliDatabase(string path)
        {
            if (sharedFiles.Any(f => string.Equals(Path.GetFullPath(f), path, StringComparison.OrdinalIgnoreCase)))
                return true;
            var parts = path.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // The last Shop segment is the one used, and shop > 0 guarantees a segment before it
            // to compare with Data. Unlike the shared-file match, the Data, Shop and Archive names
            // are compared case-sensitively.
            var shop = Array.FindLastIndex(parts, p => p == "Shop");
            return shop > 0 && parts[shop - 1] == "Data" && shop + 1 < parts.Length && !parts.Contains("Archive");
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Marks a method the runtime calls when its module loads (the attribute .NET Framework lacks; the compiler honours it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
