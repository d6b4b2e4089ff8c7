/*
 * SQL text that creates the Jumia data layer's tables if they are missing. ProductSql makes the
 * product table plus its variant and attribute tables; CategorySql makes the category table.
 * Because of "if not exists", running either script again leaves existing tables and their data
 * untouched.
 */
namespace JSON.GTA.Jumia.DAL
{
    /// <summary>
    /// The tables of the Jumia data layer, made when missing: the products in a shop's
    /// MaterialCenter database, the categories in the platform's Common database.
    /// </summary>
    public static class JumiaSchema
    {
        /// <summary>
        /// Variant and attribute rows point to a product through ProLocalId, meaning the product's
        /// autoincrement LocalId. No foreign key is declared, so the database does not enforce that
        /// link.
        /// </summary>
        public const string ProductSql = @"
create table if not exists JumiaProudct(LocalId integer primary key autoincrement, ProductIdentity text, ProductId text, ProductName text, ProductLine text, Brand text, Model text, Images text,
  PrimaryCategory text, CategoryId integer, Categories text, TotalQuantity integer, TotalStok integer, Status tinyint, LocalStatus tinyint, Description text, ShortDescription text,
  Certifications text, ErrorMessage text, Source text, UpdateTime datetime, RequestId text);
create table if not exists ProductVariant(VariantLocalId integer primary key autoincrement, ProLocalId integer, Variation text, ShopSku text, SellerSku text, ISBNId text, Price double,
  SalePrice double, Quantity integer, SaleStartDate datetime, SaleEndDate datetime, FobPrice double, FobSalePrice double, RealTimeStock integer, ReservedStock integer,
  FulfillmentByNonSellable integer, Available integer, FulfillmentBySellable integer);
create table if not exists ProductAttribute(ProLocalId integer, AttrName text, AttrValue text);";

        /// <summary>
        /// No primary key or unique constraint is declared, so inserting the same CategoryId twice
        /// keeps both rows.
        /// </summary>
        public const string CategorySql = @"
create table if not exists JumiaCategoryType(CategoryId integer, ParentId integer, ShopIdentity text, CatetoryName text, CatetoryCnName text);";
    }
}
