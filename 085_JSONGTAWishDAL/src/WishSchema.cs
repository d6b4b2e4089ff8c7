/*
 * Holds the SQL that creates the Wish tables and runs it on demand. Each statement uses "create
 * table if not exists", so Ensure can run on every DAL construction without touching existing
 * tables or data. Changing a script's columns does not alter a table that already exists. Ensure
 * creates the database file's folder first, then runs a script on a short-lived connection.
 */
using System.Data.SQLite;
using System.IO;

namespace JSON.GTA.Wish.DAL
{
    /// <summary>
    /// The tables of the Wish databases, made when missing.
    /// </summary>
    public static class WishSchema
    {
        /// <summary>
        /// ProductCategorys has no primary key, so the same CategoryId can be stored more than
        /// once.
        /// </summary>
        public const string ProductSql = @"
create table if not exists WishProduct(SeqID integer primary key autoincrement, ProductID text, ShopSeqID integer, ShopName text, Name text, Description text, ParentSku text,
  NumSold integer, NumSaves integer, Tags text, Brand text, MainImage text, ExtraImage text, ProductLocaStatus text, IsEnable bool, LocaUpdateTime datetime, PrdocutErrorMessage text,
  ReviewStatus text, MaxQuantity integer, Category text, Unit text, ReferenceValue integer, IsPromoted bool, VideoUrl text, Condition text, DefaultShippingPrices text, Msrp numeric,
  FirstMileShippingRes text, WarehouseToShippings text, Currency text, IsEnabledUnit bool, IsShowShipping bool, ProductIdentity text, CategoryId integer, CategoryName text,
  Attributes text, Shippings text);
create table if not exists WishProductVariants(SeqID integer primary key autoincrement, ProductSeqID integer, VariantsID text, SKU text, QuantityValue numeric, Cost numeric,
  Price numeric, Color text, Size text, Enabled bool, Inventories text, GTIN text, LogisticsDetails text, VariantsErrorMessage text);
create table if not exists LogisticsDetailsTemplates(SeqID integer primary key autoincrement, TemplateName text, CustomsDeclaredValue numeric, CustomsHsCode text,
  OriginCountry text, RestrictedFlags text, Pieces integer, Height numeric, Length numeric, Weight numeric, Width numeric);
create table if not exists ProductCategorys(CategoryId integer, ParentId integer, CategroyName text, IsLeaf bool);";

        /// <summary>
        /// Used by OrderDAL. WishOrderInfo links to WishInvoice only through InvoiceSeqID, with no
        /// foreign key, so OrderDAL deletes order rows itself before deleting their invoice. The
        /// Declare columns are not in OrderDAL's column lists, so its inserts leave them null.
        /// </summary>
        public const string MainSql = @"
create table if not exists WishInvoice(InvoiceSeqID integer primary key autoincrement, ShopSeqID integer, LocalState integer, MarkIds text, LocalUpdateTime datetime,
  OrderTime datetime, ShippingIsConsistent integer, ShippingProvider text, TrackingNumber text, ShipNote text, Weight numeric, ShippingError text, PostAccountId text,
  PostAccountName text, PostAccountAddress text, ReturnPostOffice text, LogisticsCompany text, DeliveryCount integer, LastMessage text);
create table if not exists WishOrderInfo(OrderSeqID integer primary key autoincrement, InvoiceSeqID integer, OrderID text, SKU text, ProductName text, Quantity integer,
  Price numeric, State text, OrderReferenceNo text, DeclarePrice numeric, DeclareWeight numeric, DeclareCost numeric, DeclareTradeName text, DeclareTradeNameCN text,
  DeclareRemark text);";

        /// <summary>
        /// Unlike the other tables, ShopSeqID has no autoincrement, so the caller may supply it;
        /// SQLite still assigns one when it is left out.
        /// </summary>
        public const string ShopSql = @"
create table if not exists WishShop(ShopSeqID integer primary key, LoginMemberId integer, ShopName text, ShopToken text, ShopMerchantId text, RefreshToken text,
  UpdateTime datetime, OrderLastTime datetime, IsEnable bool, Currency text);";

        /// <summary>
        /// SKU is the primary key, so each SKU has at most one declaration row.
        /// </summary>
        public const string DeclareSql = @"
create table if not exists WishSDeclare(SKU text primary key, DECLAREPRICE numeric, DECLAREWEIGHT numeric, DECLARECOST numeric, DECLARETRADENAME text,
  DECLARETRADENAMECN text, DECLAREREMARK text);";

        /// <summary>
        /// AttrName is unique only in WishAttribute. WishAttrValue repeats it to link values, and
        /// ProductAttrDAL groups and renames values by that text.
        /// </summary>
        public const string AttributeSql = @"
create table if not exists WishAttribute(SeqID integer primary key autoincrement, AttrName text unique);
create table if not exists WishAttrValue(SeqID integer primary key autoincrement, AttrName text, AttrValue text);
create table if not exists WishAttrTemplate(SeqID integer primary key autoincrement, TemplateName text, Content text);";

        /// <summary>
        /// Makes the database's folder and the given tables when missing.
        /// </summary>
        public static void Ensure(string connectionString, string sql)
        {
            // Creates the folder of the connection string's data source path; CreateDirectory does
            // nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(new SQLiteConnectionStringBuilder(connectionString).DataSource));
            using (var connection = new SQLiteConnection(connectionString))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                // Every statement in the script runs in this one ExecuteNonQuery call.
                command.ExecuteNonQuery();
            }
        }
    }
}
