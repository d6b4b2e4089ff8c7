using System.Data.SQLite;
using System.IO;

namespace JSON.GTA.Shopee.DAL
{
    /// <summary>
    /// The tables of a Shopee shop's product database and of the attribute-mapping database,
    /// made when missing.
    /// </summary>
    public static class ShopeeSchema
    {
        public const string ProductSql = @"
create table if not exists ShopeeProductInfo(ProLocalId integer primary key autoincrement, ProductId integer, Status integer, LocalStatus integer, PushSites text, Condition integer,
  Title text, Detail text, CategoryId integer, CategoryName text, ImageUrls text, DiscountPrice numeric, Price numeric, Currency text, Stock integer, Sku text, Weight numeric,
  PackageLength numeric, PackageWidth numeric, PackageHeight numeric, PackageLength1 numeric, PackageWidth1 numeric, PackageHeight1 numeric, ShipToDays integer,
  BrandId integer, BrandName text, VideoUrl text, VideoUploadId text, ThumbnailUrl text, Duration integer, SizeChart text, IsSuppSizechart bool, IsVariation bool, IsPreorder bool,
  Sales integer, Views integer, Likes integer, RatingStar numeric, CmtCount integer, DiscountId integer, OnlineCreateTime datetime, OnlineUpdateTime datetime, UpdateTime datetime,
  VariationAttrJson text, VariationIds text, ErrorMessage text, ProductIdentity text, IsSingle bool, VariationSkus text, Mark text, SourceListJson text, DescriptionInfo text, DescriptionType integer);
create table if not exists VariationInfo(ProLocalId integer, VariationId integer, Name text, VariationValue1 text, VariationValue2 text, Status integer, Sku text, Stock integer,
  Price numeric, DiscountPrice numeric, OnlineCreateTime datetime, OnlineUpdateTime datetime, UpdateTime datetime);
create table if not exists AttributeInfo(ProLocalId integer, AttrId integer, AttrValues text, AttrType text, IsRequired bool);
create table if not exists LogisticsInfo(ProLocalId integer, LogisticsId integer, LogisticsName text, IsEnabled bool, ShippingFee numeric, SizeId integer, IsFree bool, EstimatedShippingFee numeric);
create table if not exists WholesaleInfo(ProLocalId integer, Min integer, Max integer, Price numeric);";

        public const string MappingSql = @"
create table if not exists shopeeAttributeMapping(ProductCategoryId integer, SourceAttrName text, SourceAttrValue text, TargetAttrId integer, TargetAttrValue text, CountrySite text,
  UpdateTime datetime default current_timestamp, primary key(ProductCategoryId, SourceAttrName, SourceAttrValue, CountrySite));";

        /// <summary>
        /// Makes the database's folder and the given tables when missing.
        /// </summary>
        public static void Ensure(string connectionString, string sql)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(new SQLiteConnectionStringBuilder(connectionString).DataSource));
            using (var connection = new SQLiteConnection(connectionString))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
