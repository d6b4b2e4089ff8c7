using System.IO;

namespace JSON.GTA
{
    /// <summary>
    /// The program's own SQLite databases, kept in the Data folder beside the exe.
    /// </summary>
    public class DatabaseInfo
    {
        public DatabaseInfo(string fileName)
        {
            FilePath = Path.Combine(AppUtility.DataPath, fileName);
        }

        public string FilePath { get; private set; }

        public string ConnectionString
        {
            get { return GenConnectionString(FilePath, string.Empty); }
        }

        /// <summary>
        /// The account's local user data.
        /// </summary>
        public static readonly DatabaseInfo UserDB = new DatabaseInfo("User.db");

        /// <summary>
        /// The queue of feature-use records (table GtaFunctionRecord) waiting for upload.
        /// </summary>
        public static readonly DatabaseInfo FunctionRecordDB = new DatabaseInfo("FunctionRecord.db");

        /// <summary>
        /// Attribute mappings from captured products to Ali categories.
        /// </summary>
        public static readonly DatabaseInfo AliMappingDB = new DatabaseInfo("AliMapping.db");

        /// <summary>
        /// Attribute mappings from captured products to Arise categories (table AriseAttributeMapping).
        /// </summary>
        public static readonly DatabaseInfo AriseMappingDB = new DatabaseInfo("AriseMapping.db");

        /// <summary>
        /// Choice purchase orders and pickup orders of all shops (tables OrderInfo, OrderProduct, PickupOrder...).
        /// </summary>
        public static readonly DatabaseInfo ChoiceOrderDB = new DatabaseInfo("ChoiceOrder.db");

        /// <summary>
        /// The shops' marketing modules and the products whose descriptions hold them
        /// (tables MarketingModule, MarketingModuleProductRelation).
        /// </summary>
        public static readonly DatabaseInfo MarketingModuleDB = new DatabaseInfo("MarketingModule.db");

        /// <summary>
        /// Shopee attribute-value mappings (table shopeeAttributeMapping).
        /// </summary>
        public static readonly DatabaseInfo ShopeeMappingDB = new DatabaseInfo("ShopeeMapping.db");

        /// <summary>
        /// The Wish shops of every account (table WishShop).
        /// </summary>
        public static readonly DatabaseInfo WSShopDB = new DatabaseInfo("WSShop.db");

        /// <summary>
        /// The customs declarations kept per SKU for Wish orders (table WishSDeclare).
        /// </summary>
        public static readonly DatabaseInfo WSDeclareDB = new DatabaseInfo("WSDeclare.db");

        /// <summary>
        /// The Wish product attributes, their values and templates.
        /// </summary>
        public static readonly DatabaseInfo WsAttributeDB = new DatabaseInfo("WsAttribute.db");

        /// <summary>
        /// The chat centre's sessions, messages and buyers' orders (tables LazadaSession, LazadaMessage,
        /// LazadaOrder, MaxRecodeId, OrderUpdateTimeRecode).
        /// </summary>
        public static readonly DatabaseInfo MessageDB = new DatabaseInfo("Message.db");

        /// <summary>
        /// The shared settings of the AliExpress data layer (tables of size charts, quote templates...).
        /// </summary>
        public static readonly DatabaseInfo SettingDB = new DatabaseInfo("Setting.db");

        /// <summary>
        /// AliExpress disputes (table ALI_ORDER_ISSUEINFO and its processes).
        /// </summary>
        public static readonly DatabaseInfo IssueDB = new DatabaseInfo("Issue.db");

        /// <summary>
        /// CaiNiao handover receipts of the AliExpress shops.
        /// </summary>
        public static readonly DatabaseInfo ReceiptRecordDB = new DatabaseInfo("ReceiptRecord.db");

        /// <summary>
        /// AliExpress category forecast records.
        /// </summary>
        public static readonly DatabaseInfo AliForecasRecordDB = new DatabaseInfo("AliForecasRecord.db");

        /// <summary>
        /// AliExpress orders' encrypted buyer ids (oaid).
        /// </summary>
        public static readonly DatabaseInfo AliOaidInfo = new DatabaseInfo("AliOaidInfo.db");

        /// <summary>
        /// AliExpress buyer levels.
        /// </summary>
        public static readonly DatabaseInfo AliBuyerLevel = new DatabaseInfo("AliBuyerLevel.db");

        public static string GenConnectionString(string path, string password, bool failIfMissing = false)
        {
            var text = "Data Source=" + path + ";";
            if (!string.IsNullOrEmpty(password))
                text += "Password=" + password + ";";
            if (failIfMissing)
                text += "FailIfMissing=True;";
            return text;
        }
    }
}
