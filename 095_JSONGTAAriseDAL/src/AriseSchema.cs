/*
 * Holds the SQL scripts for an Arise shop's product tables and attribute-mapping table, and a
 * helper that runs a script. Ensure first creates the database file's folder, then opens a
 * connection and runs the whole script as one command. Because every statement uses "if not
 * exists", repeated calls leave existing tables and their data untouched.
 */
using System.Data.SQLite;
using System.IO;

namespace JSON.GTA.Arise.DAL
{
    /// <summary>
    /// The tables of an Arise shop's product database (products, SKUs, attributes, categories) and of the
    /// attribute-mapping database, made when missing.
    /// </summary>
    public static class AriseSchema
    {
        /// <summary>
        /// Products link to their SKU and property rows through ProLocalId, the local autoincrement
        /// key. ProductId, the marketplace id, is a separate plain column. List values such as
        /// ImageURLs and SkuImagesUrls are stored as text.
        /// </summary>
        public const string ProductSql = @"
create table if not exists AriseProduct(ProLocalId integer primary key autoincrement, ProductId integer, CategoryId integer, CategoryName text, ProductPrice numeric, MinPrice numeric, MaxPrice numeric,
  ImageURLs text, ErrorMessage text, LocalState integer, Brand text, Model text, Marks text, Source text, ProductStatus integer, SkuTotalStock integer, SkuCodes text, Details text, LocaleType integer,
  SubjectList text, MarketImageList text, ChannelSellerId integer, Channel text, DeliverySelf integer, VideoInfos text, DiscountPrice numeric, MinDiscountPrice numeric, MaxDiscountPrice numeric,
  CurrencyCode text, ProductIdentity text, GmtCreate datetime, GmtModified datetime, CreateDate datetime, UpdateTime datetime, PointsSku boolean, HsCode text);
create table if not exists AriseProductSku(SkuLocalId integer primary key autoincrement, ProLocalId integer, SkuId integer, SkuPrice numeric, SkuCode text, ProductPropertys text, SkuStock integer,
  SkuDiscountPrice numeric, Status integer, EanCode text, SkuImagesUrls text, PackageLength numeric, PackageWidth numeric, PackageHeight numeric, PackagWeight numeric);
create table if not exists AriseProductProperty(LocalId integer primary key autoincrement, ProLocalId integer, AttrNameId integer, AttrName text, AttrValueId integer, AttrValue text);
create table if not exists AriseProductCategory(CategoryId integer, ParentId integer, CategoryName text, CategoryCnName text, Leaf boolean, CategoryLevel integer);";

        /// <summary>
        /// The composite key allows one target per source attribute name and value within a
        /// category. Inserting the same triple a second time conflicts.
        /// </summary>
        public const string MappingSql = @"
create table if not exists AriseAttributeMapping(CateId integer, SourceAttrName text, SourceAttrValue text, TargetAttrId integer, TargetAttrValue text, UpdateTime datetime,
  primary key(CateId, SourceAttrName, SourceAttrValue));";

        /// <summary>
        /// Makes the database's folder and the given tables when missing.
        /// </summary>
        public static void Ensure(string connectionString, string sql)
        {
            // The folder comes from the connection string's DataSource. CreateDirectory does
            // nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(new SQLiteConnectionStringBuilder(connectionString).DataSource));
            using (var connection = new SQLiteConnection(connectionString))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                // A single ExecuteNonQuery runs every semicolon-separated statement in the script.
                command.ExecuteNonQuery();
            }
        }
    }
}
