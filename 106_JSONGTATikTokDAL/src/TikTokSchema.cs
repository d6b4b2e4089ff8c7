/*
 * Holds the SQL script that creates the local tables for categories, products and their SKUs. Each
 * statement is guarded by "if not exists", so running it again leaves existing tables and data as
 * they are.
 */
namespace JSON.GTA.TikTok.DAL
{
    /// <summary>
    /// The tables of a TikTok shop's product database, made when missing.
    /// </summary>
    public static class TikTokSchema
    {
        /// <summary>
        /// Because of those guards, a column added here never reaches a database whose table
        /// already exists. Lists and nested objects such as Images, Skus and Attributes are stored
        /// in text columns. ProductCategory rejects a second row with the same Id, and LocalState
        /// becomes 0 when an insert leaves it out.
        /// </summary>
        public const string Sql = @"
create table if not exists ProductCategory(Id text primary key, ParentId text, Displayname text, IsLeaf integer);
create table if not exists Product(Id integer primary key autoincrement, OnlineId text, Name text, Description text, CategoryId text, CategoryName text, BrandId text, BrandName text, Images text, WarrantyPeriod integer, WarrantyPolicy text,
  PackageLength integer, PackageWidth integer, PackageHeight integer, PackageWeight numeric, PackageDimensionUnit text, SizeChart text, Certifications text, IsCodOpen integer, DeliveryServices text, OuterProductId text, Video text,
  ExemptionOfIdentifierCode text, HasIdentityCode integer, OnlineStatus integer, OnlineCreateTime datetime, OnlineUpdateTime datetime, GlobalSyncFailedReasons text, SaleRgions text, QcReasons text, Attributes text, Mark text,
  ErrorMessage text, SourceList text, MinPrice numeric, MaxPrice numeric, Stock integer, Skus text, ProductIdentity text, CreateTime datetime, UpdateTime datetime, WarehouseId text, LocalState integer not null default 0);
create table if not exists ProductSkus(Id integer primary key autoincrement, ProLocalId integer, OnlineSkuId text, SellerSku text, OuterSkuId text, StockInfos text, IdentifierCode text, IdentifierCodeType integer, SalesAttributes text,
  Currency text, OriginalPrice numeric, PriceIncludeVat numeric);";
    }
}
