/*
 * Keeps each shop's marketing modules and the module-to-product relations in a SQLite file. Each
 * public method opens its own connection, runs one statement and closes it. Open makes sure both
 * tables exist before every statement, so no setup call has to come first. Modules are keyed by
 * shop and module id and keep their product list as one JSON text column. Relations are keyed by
 * module and product id and reach a shop only through the module's id.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using JSON.GTA.API.Contract;
using Newtonsoft.Json;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// Stores the shops' marketing modules and their product relations in DatabaseInfo.MarketingModuleDB.
    /// </summary>
    public class MarketingModuleDAL
    {
        /// <summary>
        /// Both statements run on every Open; "if not exists" makes the repeats do nothing once the
        /// tables are there.
        /// </summary>
        private const string Schema =
            "create table if not exists MarketingModule(ShopId integer not null, MarketingID integer not null, ModuleName text, Products text, primary key(ShopId, MarketingID));" +
            "create table if not exists MarketingModuleProductRelation(MarketingID integer not null, ProductID integer not null, Title text, ImageUrl text, UpdateStatus integer not null, primary key(MarketingID, ProductID));";

        /// <summary>
        /// The caller owns the returned open connection and must dispose it, as each using block in
        /// this class does.
        /// </summary>
        private SQLiteConnection Open()
        {
            var con = new SQLiteConnection(DatabaseInfo.MarketingModuleDB.ConnectionString);
            con.Open();
            using (var cmd = new SQLiteCommand(Schema, con))
            {
                cmd.ExecuteNonQuery();
            }
            return con;
        }

        private int Execute(string sql, params object[] values)
        {
            using (var con = Open())
            using (var cmd = new SQLiteCommand(sql, con))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                }
                return cmd.ExecuteNonQuery();
            }
        }

        public bool SaveModuleNew(long shopId, MarketingModuleNew module)
        {
            // Insert or replace on the key (ShopId, MarketingID): saving a module id the shop
            // already has overwrites its name and products. The product list is stored as JSON
            // text and read back by GetModuleListNew.
            return Execute("insert or replace into MarketingModule(ShopId,MarketingID,ModuleName,Products) values(@p0,@p1,@p2,@p3)",
                shopId, module.MarketingID, module.ModuleName, JsonConvert.SerializeObject(module.Products)) > 0;
        }

        public List<MarketingModuleNew> GetModuleListNew(long shopId)
        {
            var list = new List<MarketingModuleNew>();
            using (var con = Open())
            using (var cmd = new SQLiteCommand("select MarketingID,ModuleName,Products from MarketingModule where ShopId=@p0 order by MarketingID", con))
            {
                cmd.Parameters.AddWithValue("@p0", shopId);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A NULL Products column gives an empty list, not null.
                        list.Add(new MarketingModuleNew
                        {
                            MarketingID = reader.GetInt64(0),
                            ModuleName = reader.IsDBNull(1) ? null : reader.GetString(1),
                            Products = reader.IsDBNull(2) ? new List<MarketingProductNew>() : JsonConvert.DeserializeObject<List<MarketingProductNew>>(reader.GetString(2))
                        });
                    }
                }
            }
            return list;
        }

        public List<MarketingModuleProductRelation> GetProductRelationNew(long shopId)
        {
            var list = new List<MarketingModuleProductRelation>();
            // The relation rows carry no shop id, so the join on MarketingID is what limits them
            // to this shop's modules; the result has no set order.
            using (var con = Open())
            using (var cmd = new SQLiteCommand("select r.MarketingID,r.ProductID,r.Title,r.ImageUrl,r.UpdateStatus from MarketingModuleProductRelation r join MarketingModule m on m.MarketingID=r.MarketingID where m.ShopId=@p0", con))
            {
                cmd.Parameters.AddWithValue("@p0", shopId);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // UpdateStatus is stored as the enum's integer value, as
                        // AddProductRelationNew and UpdateProductRelationNew write it, and is cast
                        // back here.
                        list.Add(new MarketingModuleProductRelation
                        {
                            MarketingID = reader.GetInt64(0),
                            ProductID = reader.GetInt64(1),
                            Title = reader.IsDBNull(2) ? null : reader.GetString(2),
                            ImageUrl = reader.IsDBNull(3) ? null : reader.GetString(3),
                            UpdateStatus = (ProductRelationStatus)reader.GetInt32(4)
                        });
                    }
                }
            }
            return list;
        }

        public bool AddProductRelationNew(MarketingModuleProductRelation relation)
        {
            // Insert or replace on (MarketingID, ProductID): adding a pair again overwrites its
            // title, image and status.
            return Execute("insert or replace into MarketingModuleProductRelation(MarketingID,ProductID,Title,ImageUrl,UpdateStatus) values(@p0,@p1,@p2,@p3,@p4)",
                relation.MarketingID, relation.ProductID, relation.Title, relation.ImageUrl, (int)relation.UpdateStatus) > 0;
        }

        public bool UpdateProductRelationNew(MarketingModuleProductRelation relation)
        {
            // Changes only UpdateStatus; title and image stay as they are. Returns false when no
            // row has this module and product pair.
            return Execute("update MarketingModuleProductRelation set UpdateStatus=@p0 where MarketingID=@p1 and ProductID=@p2",
                (int)relation.UpdateStatus, relation.MarketingID, relation.ProductID) > 0;
        }

        /// <summary>
        /// Removes the product's relations to all of the shop's modules.
        /// </summary>
        public bool DelProductRelationNew(long shopId, long productId)
        {
            // The subquery limits the delete to the shop's module ids; the result is false when
            // the product had no relation in those modules.
            return Execute("delete from MarketingModuleProductRelation where ProductID=@p0 and MarketingID in (select MarketingID from MarketingModule where ShopId=@p1)",
                productId, shopId) > 0;
        }
    }
}
