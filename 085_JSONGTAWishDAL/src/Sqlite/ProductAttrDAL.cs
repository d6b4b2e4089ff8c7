/*
 * Keeps product attributes, their values and attribute templates in the shared attribute database
 * through Dapper. Values are linked to attributes by AttrName text rather than by SeqID.
 * GetAllAttribute therefore groups values by name, and UpdateAttribute moves the values along with
 * a renamed attribute. Each method opens its own connection from Helper without an explicit
 * transaction. The constructor creates the tables when they are missing.
 */
using Dapper;
using JSON.GTA.Entity;
using JSON.GTA.Wish.Entity;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Wish.DAL.Sqlite
{
    /// <summary>
    /// Product attributes, their values and attribute templates, in the shared attribute database.
    /// </summary>
    public class ProductAttrDAL : IProductAttrDAL
    {
        public ProductAttrDAL(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
            WishSchema.Ensure(DatabaseInfo.WsAttributeDB.ConnectionString, WishSchema.AttributeSql);
        }

        public OnlineShop CurrentShop { get; private set; }

        public void SaveAttribute(ProductAttribute attr)
        {
            using (var connection = Helper.CreateProductAttrConnection())
            {
                // AttrName is unique in the schema, so inserting an existing name throws before
                // any values are saved. The new SeqID comes from last_insert_rowid in the same
                // command.
                attr.SeqID = connection.ExecuteScalar<int>("insert into WishAttribute(AttrName) values(@AttrName); select last_insert_rowid();", new { attr.AttrName });
            }
            // Runs on a new connection after the first one is closed. Each value keeps its own
            // AttrName, which is what links it to an attribute.
            SaveAttrValeuByAttrName(attr.Values);
        }

        public ProductAttribute[] GetAllAttribute()
        {
            using (var connection = Helper.CreateProductAttrConnection())
            {
                // All values are read once and grouped by name, so an attribute with no values
                // gets an empty array.
                var values = connection.Query<ProductAttrValue>("select * from WishAttrValue").ToLookup(v => v.AttrName);
                var attributes = connection.Query<ProductAttribute>("select * from WishAttribute").ToArray();
                foreach (var attr in attributes)
                    attr.Values = values[attr.AttrName].ToArray();
                return attributes;
            }
        }

        public void DeleteAttrValue(int seqID)
        {
            using (var connection = Helper.CreateProductAttrConnection())
                connection.Execute("delete from WishAttrValue where SeqID=@seqID", new { seqID });
        }

        /// <summary>
        /// Clears values and attributes but leaves templates.
        /// </summary>
        public void DeleteAllAttrData()
        {
            using (var connection = Helper.CreateProductAttrConnection())
                connection.Execute("delete from WishAttrValue; delete from WishAttribute;");
        }

        public void UpdateAttribute(ProductAttribute attr)
        {
            using (var connection = Helper.CreateProductAttrConnection())
            {
                // The old name is read first so that values stored under it move to the new name
                // in the same command. An unknown SeqID gives a null oldName, and "= null" matches
                // no value rows.
                var oldName = connection.ExecuteScalar<string>("select AttrName from WishAttribute where SeqID=@SeqID", new { attr.SeqID });
                connection.Execute("update WishAttribute set AttrName=@AttrName where SeqID=@SeqID; update WishAttrValue set AttrName=@AttrName where AttrName=@oldName",
                    new { attr.AttrName, attr.SeqID, oldName });
            }
        }

        public void SaveAttrValeuByAttrName(ProductAttrValue[] values)
        {
            // A null array inserts nothing; otherwise Dapper runs the insert once per element.
            using (var connection = Helper.CreateProductAttrConnection())
                connection.Execute("insert into WishAttrValue(AttrName,AttrValue) values(@AttrName,@AttrValue)", values ?? new ProductAttrValue[0]);
        }

        public void SaveTemplate(WishProAttrTemplate template)
        {
            // SeqID is set from the new row id.
            using (var connection = Helper.CreateProductAttrConnection())
                template.SeqID = connection.ExecuteScalar<int>("insert into WishAttrTemplate(TemplateName,Content) values(@TemplateName,@Content); select last_insert_rowid();", template);
        }

        public void UpdateTemplate(WishProAttrTemplate template)
        {
            using (var connection = Helper.CreateProductAttrConnection())
                connection.Execute("update WishAttrTemplate set TemplateName=@TemplateName,Content=@Content where SeqID=@SeqID", template);
        }

        public void DeleteTemplate(int seqId)
        {
            using (var connection = Helper.CreateProductAttrConnection())
                connection.Execute("delete from WishAttrTemplate where SeqID=@seqId", new { seqId });
        }

        public List<WishProAttrTemplate> GetTemplateList()
        {
            using (var connection = Helper.CreateProductAttrConnection())
                return connection.Query<WishProAttrTemplate>("select * from WishAttrTemplate").ToList();
        }
    }
}
