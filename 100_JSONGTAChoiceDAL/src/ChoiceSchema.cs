/*
 * Holds the SQLite scripts that create a Choice shop's product tables and its order tables as
 * constant strings. Every statement is "create table if not exists", so running a script again on
 * an existing database keeps its tables and rows as they are. A table that already exists also
 * keeps its old columns even when the script lists more, so new columns in these scripts reach
 * only newly made databases.
 */
namespace JSON.GTA.Choice.DAL
{
    /// <summary>
    /// The tables of a Choice shop's product database, made when missing.
    /// </summary>
    public static class ChoiceSchema
    {
        /// <summary>
        /// SKUs (ProductSku.ProLocalId) and both property tables (ProductLocalId) point at
        /// Product.LocalId, but no foreign keys are declared, so removing a product leaves its
        /// child rows unless each table is cleared too; list-like fields such as ImageURLs,
        /// SubjectList and SkuProperties are text columns; ProductCategory is keyed by the
        /// platform's CategoryId itself, so inserting the same category twice breaks its primary
        /// key.
        /// </summary>
        public const string ProductSql = @"
create table if not exists Product(LocalId integer primary key autoincrement, ProductId integer, LocalState integer, OnlineState integer, CategoryId integer, ProductIdentity text, ProductPrice numeric, MaxPrice numeric, MinPrice numeric,
  ImageURLs text, ProductUnit integer, LotNum integer, PackageLength numeric, PackageWidth numeric, PackageHeight numeric, GrossWeight numeric, PackageType integer, GmtCreate datetime, GmtModified datetime, CreateDate datetime, UpdateDate datetime,
  SkuCodes text, ErrorMessage text, SourceList text, SizeChartId integer, IpmSkuStock integer, BrandName text, ModelName text, DetailSourceList text, Locale integer, SubjectList text, MarketImages text, Mark text, VideoInfos text, Currency text,
  QualificationStruct text, MsrEuId text, MsrEuName text, CarCascadeDatas text, ProductType integer, SpecialProductTypeList text, AuditFailure integer, AuditStatus integer, Diagnosis text);
create table if not exists ProductSku(SkuLocalId integer primary key autoincrement, ProLocalId integer, SkuId integer, Status integer, SupplyPrice numeric, SkuCode text, SkuProperties text, SkuWarehouseStocks text,
  PackagWeight numeric, PackageLength numeric, PackageWidth numeric, PackageHeight numeric);
create table if not exists ProductProperty(LocalId integer primary key autoincrement, ProductLocalId integer, AttrNameId integer, AttrName text, AttrValueId integer, AttrValue text, AttrValueUnit text, AttrValueStart text, AttrValueEnd text);
create table if not exists ProductCustomProperty(LocalId integer primary key autoincrement, ProductLocalId integer, AttrName text, AttrValue text);
create table if not exists ProductCategory(CategoryId integer primary key, ParentId integer, Names text, Features text, IsLeaf integer, Level integer);";

        /// <summary>
        /// The purchase orders, their lines and each shop's last download time, in the Choice order database.
        /// </summary>
        public const string OrderSql = @"
create table if not exists OrderInfo(LocalId integer primary key autoincrement, PurchaseOrderNo text, ShopId integer, SupplierId integer, LocalState integer, OnlineState integer, Marks text,
  SupplierName text, Creator text, PreArriveTime datetime, GmtCreate datetime, GmtExpiration datetime, TotalAmount numeric, TotalQuantity integer, TotalSkuCount integer, StoreName text,
  StoreCode text, StatusDesc text, LocalRemark text, WhcOrderNoList text, CreateTime datetime, UpdateTime datetime, HasPacket integer, OrderType integer);
create table if not exists OrderProduct(LocalId integer primary key autoincrement, OrderLocalId integer, ProductId integer, ProductName text, Quantity integer, StoreCode text, ImageUrl text,
  ExtendFields text, NoTaxPurchaseAmountDec numeric, PurchaseAmountDec numeric, NoTaxPurchasePriceDec numeric, PurchasePriceDec numeric, TaxRate numeric, ReceivedDefectiveQty integer,
  ReceivedNormalQty integer, Barcode text, ChoiceSkuProducts text);
create table if not exists ShopDownloadOrderTime(ShopId integer primary key, DownloadTime datetime);";
    }
}
