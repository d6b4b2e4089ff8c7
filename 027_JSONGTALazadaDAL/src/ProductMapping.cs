/*
 * Keeps attribute mappings in the platform's common SQLite database, scoped by the shop's site.
 * LazadaAttributeMapping pairs one source attribute and value with a Lazada attribute and value.
 * LazadaSkuAttributeMapping groups rows by Lazada attribute and source-name set: a row with a null
 * SourceAttrValue only records that set, and the other rows pair source values with Lazada values.
 * Every statement goes through Execute or Read, which open a connection per call and bind the
 * values by position through Command.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.DAL
{
    /// <summary>
    /// The attribute mappings of one shop site, in the platform's common database beside its categories.
    /// In a SKU mapping each value row pairs a source value (AttrName) with its Lazada value (AttrValue).
    /// </summary>
    public class ProductMapping : IProductMapping
    {
        private OnlineShop CurrentShop { get; set; }

        public ProductMapping(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
            // The schema is ensured at construction, so the statements below can assume both
            // tables exist.
            DALHelper.EnsureSchema(currentShop.CommonDBConnStr);
        }

        public void SaveLazadaProductMapping(LazadaProductMapping mapping)
        {
            // Replace into removes any row that clashes on a unique constraint before inserting.
            // The values follow the order of Names.
            Execute("replace into LazadaAttributeMapping (ShopIdentity,ProductCategoryId,SourceAttrName,SourceAttrValue,TargetAttrName,TargetAttrValue) values (@ShopIdentity,@CategoryId,@SourceAttrName,@SourceAttrValue,@TargetAttrName,@TargetAttrValue)",
                mapping.ProductCategoryId, mapping.SourceAttrName, mapping.SourceAttrValue, mapping.TargetAttrName, mapping.TargetAttrValue);
        }

        public LazadaProductMapping SelectLazadaProductMapping(long categoryId, string sourceAttrName, string sourceAttrValue)
        {
            // Only the first matching row is used.
            var rows = Read("select TargetAttrName,TargetAttrValue from LazadaAttributeMapping where ShopIdentity=@ShopIdentity and ProductCategoryId=@CategoryId and SourceAttrName=@SourceAttrName and SourceAttrValue=@SourceAttrValue",
                categoryId, sourceAttrName, sourceAttrValue);
            return rows.Count == 0 ? null : new LazadaProductMapping
            {
                ProductCategoryId = categoryId,
                SourceAttrName = sourceAttrName,
                SourceAttrValue = sourceAttrValue,
                TargetAttrName = rows[0][0],
                TargetAttrValue = rows[0][1],
            };
        }

        public List<LazadaAttribute> ReadAttributeValue(long categoryId, string targetAttrName, string sourceAttrNames)
        {
            var values = new List<LazadaAttribute>();
            // The condition skips the marker rows that only record a source-name set.
            foreach (var row in Read("select SourceAttrValue,TargetAttrValue from LazadaSkuAttributeMapping where ShopIdentity=@ShopIdentity and ProductCategoryId=@CategoryId and TargetAttrName=@TargetAttrName and SourceAttrNames=@SourceAttrNames and SourceAttrValue is not null",
                categoryId, targetAttrName, sourceAttrNames))
            {
                // AttrName carries the source value and AttrValue the Lazada value, while Label
                // holds the Lazada attribute name.
                values.Add(new LazadaAttribute { Label = targetAttrName, AttrName = row[0], AttrValue = row[1] });
            }
            return values;
        }

        public void SaveAttribute(long categoryId, string targetAttrName, string sourceAttrNames, List<LazadaAttribute> values)
        {
            // The steps are: delete every row for this name set, including its marker, then re-add
            // the marker, then insert each value. A null or empty list leaves only the marker.
            // Each step runs on its own connection.
            Execute("delete from LazadaSkuAttributeMapping where ShopIdentity=@ShopIdentity and ProductCategoryId=@CategoryId and TargetAttrName=@TargetAttrName and SourceAttrNames=@SourceAttrNames",
                categoryId, targetAttrName, sourceAttrNames);
            SaveAttributes(categoryId, targetAttrName, sourceAttrNames);
            foreach (var value in values ?? new List<LazadaAttribute>())
            {
                // By position in SkuNames, value.AttrName binds to @SourceAttrValue and
                // value.AttrValue binds to @TargetAttrValue.
                Execute("insert into LazadaSkuAttributeMapping (ShopIdentity,ProductCategoryId,TargetAttrName,SourceAttrNames,SourceAttrValue,TargetAttrValue) values (@ShopIdentity,@CategoryId,@TargetAttrName,@SourceAttrNames,@SourceAttrValue,@TargetAttrValue)",
                    categoryId, targetAttrName, sourceAttrNames, value.AttrName, value.AttrValue);
            }
        }

        public List<string> ReadAttributeName(long categoryId, string targetAttrName)
        {
            var names = new List<string>();
            // Distinct makes each saved name set appear once, however many value rows it has.
            foreach (var row in Read("select distinct SourceAttrNames from LazadaSkuAttributeMapping where ShopIdentity=@ShopIdentity and ProductCategoryId=@CategoryId and TargetAttrName=@TargetAttrName",
                categoryId, targetAttrName))
            {
                names.Add(row[0]);
            }
            return names;
        }

        /// <summary>
        /// Keeps the set of source property names matched to a SKU attribute, with no values yet.
        /// </summary>
        public void SaveAttributes(long categoryId, string targetAttrName, string sourceAttrNames)
        {
            // The not-exists guard adds the marker only when it is missing, so repeated calls
            // leave a single marker row.
            Execute("insert into LazadaSkuAttributeMapping (ShopIdentity,ProductCategoryId,TargetAttrName,SourceAttrNames) select @ShopIdentity,@CategoryId,@TargetAttrName,@SourceAttrNames where not exists (select 1 from LazadaSkuAttributeMapping where ShopIdentity=@ShopIdentity and ProductCategoryId=@CategoryId and TargetAttrName=@TargetAttrName and SourceAttrNames=@SourceAttrNames and SourceAttrValue is null)",
                categoryId, targetAttrName, sourceAttrNames);
        }

        private static readonly string[] Names = { "@CategoryId", "@SourceAttrName", "@SourceAttrValue", "@TargetAttrName", "@TargetAttrValue" };
        private static readonly string[] SkuNames = { "@CategoryId", "@TargetAttrName", "@SourceAttrNames", "@SourceAttrValue", "@TargetAttrValue" };

        private SQLiteCommand Command(SQLiteConnection con, string sql, object[] values)
        {
            var command = con.CreateCommand();
            command.CommandText = sql;
            // ShopIdentity is the shop's site, so shops on the same site share these mappings.
            command.Parameters.AddWithValue("@ShopIdentity", CurrentShop.ShopSite.ToString());
            // The name list is chosen by searching the SQL text for the SKU table's name; the
            // other table's name does not contain it.
            var names = sql.Contains("LazadaSkuAttributeMapping") ? SkuNames : Names;
            // Only as many names as values are bound. For example, ReadAttributeName passes two
            // values, so they bind to @CategoryId and @TargetAttrName.
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue(names[i], values[i]);
            }
            return command;
        }

        private void Execute(string sql, params object[] values)
        {
            using (var con = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                con.Open();
                using (var command = Command(con, sql, values))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        private List<string[]> Read(string sql, params object[] values)
        {
            var rows = new List<string[]>();
            using (var con = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                con.Open();
                using (var command = Command(con, sql, values))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new string[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                        {
                            // Database nulls become null, and every other value becomes text, so
                            // numeric columns come back as strings.
                            row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i).ToString();
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
