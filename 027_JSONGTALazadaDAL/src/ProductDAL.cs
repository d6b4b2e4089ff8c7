/*
 * Stores the shop's products in its SQLite product database. Each row keeps the product serialized
 * as JSON through StoredPropertiesResolver, beside the ProductId, SellerSkus, Marks and UpdateTime
 * columns. All reads go through Read, which deserializes Data, then takes LocalId from its column
 * and rebuilds Marks only when the caller passes marks. Every write goes through Write, which
 * holds the shop's lock and runs the statements in one transaction. The constructor makes sure the
 * schema exists before any of these run.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace JSON.GTA.Lazada.DAL
{
    /// <summary>
    /// The shop's products in its product database: one row per product holding the whole product
    /// as JSON, beside the columns that lookups use (online id, seller SKUs, marks).
    /// </summary>
    public class ProductDAL : IProductDAL
    {
        private OnlineShop CurrentShop { get; set; }

        internal ProductDAL(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
            DALHelper.EnsureSchema(currentShop.ProductConnectionString);
        }

        public LazadaProduct[] GetAllProducts()
        {
            // No marks are passed, so the Marks column is not read and each product keeps whatever
            // Marks deserialization leaves.
            return Read("select LocalId,Marks,Data from LazadaProduct", null, null);
        }

        public LazadaProductSimply[] GetAllProductSimplys(MemberMark[] marks)
        {
            // Marks are rebuilt from their column before each product is reduced to its simple
            // form.
            return Read("select LocalId,Marks,Data from LazadaProduct", null, marks).Select(LazadaProductSimply.ProductConverSimply).ToArray();
        }

        public LazadaProduct GetOneProduct(int localId, MemberMark[] marks)
        {
            // Gives null when no row has that LocalId.
            return Read("select LocalId,Marks,Data from LazadaProduct where LocalId=@LocalId", new[] { new SQLiteParameter("@LocalId", localId) }, marks).FirstOrDefault();
        }

        /// <summary>
        /// Adds the product as a new row; its LocalId becomes the row's id.
        /// </summary>
        public void SaveProduct(LazadaProduct product)
        {
            Write(command =>
            {
                // The insert and last_insert_rowid run on the same connection, so the id returned
                // is the row just added.
                command.CommandText = "insert into LazadaProduct (ProductId,SellerSkus,Marks,UpdateTime,Data) values (@ProductId,@SellerSkus,@Marks,@UpdateTime,@Data);select last_insert_rowid();";
                AddParameters(command, product);
                // The JSON in Data was written before LocalId changed, so it may hold the old id;
                // Read always replaces it with the column value.
                product.LocalId = Convert.ToInt32(command.ExecuteScalar());
            });
        }

        public void UpdateProduct(LazadaProduct product)
        {
            Write(command =>
            {
                command.CommandText = "update LazadaProduct set ProductId=@ProductId,SellerSkus=@SellerSkus,Marks=@Marks,UpdateTime=@UpdateTime,Data=@Data where LocalId=@LocalId";
                AddParameters(command, product);
                // The parameters are named, so adding @LocalId after the others is fine.
                command.Parameters.AddWithValue("@LocalId", product.LocalId);
                command.ExecuteNonQuery();
            });
        }

        public bool DeleteProduct(int[] localIds)
        {
            Write(command =>
            {
                command.CommandText = "delete from LazadaProduct where LocalId=@LocalId";
                // One command is reused for every id; clearing the parameters keeps them from
                // piling up. An empty array deletes nothing and still returns true.
                foreach (var id in localIds)
                {
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@LocalId", id);
                    command.ExecuteNonQuery();
                }
            });
            // The result is true whenever Write returns; a failure comes out as an exception
            // instead, with nothing committed.
            return true;
        }

        public bool SetMark(Dictionary<long, IList<MemberMark>> marks)
        {
            Write(command =>
            {
                command.CommandText = "update LazadaProduct set Marks=@Marks where LocalId=@LocalId";
                foreach (var item in marks)
                {
                    command.Parameters.Clear();
                    // A null mark list gives a null column value.
                    command.Parameters.AddWithValue("@Marks", item.Value?.ToArray().marksJion());
                    command.Parameters.AddWithValue("@LocalId", item.Key);
                    command.ExecuteNonQuery();
                }
            });
            return true;
        }

        /// <summary>
        /// Whether another local product than localId already uses the seller SKU.
        /// </summary>
        public bool ExistSellerSku(string sellerSku, int localId)
        {
            using (var con = new SQLiteConnection(CurrentShop.ProductConnectionString))
            using (var command = con.CreateCommand())
            {
                con.Open();
                // SellerSkus is stored as "|A|B|", and the search term is wrapped in bars, so only
                // whole SKUs match. For example, searching "A" looks for "|A|" and finds it, while
                // "AB" is not matched by "A". Rows with the given localId are skipped, so a
                // product never conflicts with its own SKUs.
                command.CommandText = "select count(*) from LazadaProduct where instr(SellerSkus,@SellerSku)>0 and LocalId<>@LocalId";
                command.Parameters.AddWithValue("@SellerSku", "|" + sellerSku + "|");
                command.Parameters.AddWithValue("@LocalId", localId);
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        private static void AddParameters(SQLiteCommand command, LazadaProduct product)
        {
            // SKUs "A" and "B" give "|A|B|", with the outer bars that ExistSellerSku relies on; an
            // empty list gives "||" and a missing one gives null.
            var skus = product.SkuPrices == null ? null : "|" + string.Join("|", product.SkuPrices.Select(s => s.SellerSku)) + "|";
            command.Parameters.AddWithValue("@ProductId", product.ProductId);
            command.Parameters.AddWithValue("@SellerSkus", skus);
            command.Parameters.AddWithValue("@Marks", product.Marks?.ToArray().marksJion());
            command.Parameters.AddWithValue("@UpdateTime", product.UpdateTime);
            command.Parameters.AddWithValue("@Data", JsonConvert.SerializeObject(product, Settings));
        }

        /// <summary>
        /// With Replace, deserialization swaps in new collections instead of adding to ones the
        /// constructor already made, so lists are not doubled on read.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new StoredPropertiesResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        /// <summary>
        /// The JSON keeps what can be set back: computed values are left out, and so are marks,
        /// which live in their own column.
        /// </summary>
        private class StoredPropertiesResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                // CaptureMappingInfo is dropped as well, so it does not survive a save and read.
                if (!property.Writable || property.PropertyName == nameof(LazadaProduct.Marks) || property.PropertyName == nameof(LazadaProduct.CaptureMappingInfo))
                    property.Ignored = true;
                return property;
            }
        }

        private LazadaProduct[] Read(string sql, SQLiteParameter[] param, MemberMark[] marks)
        {
            using (var con = new SQLiteConnection(CurrentShop.ProductConnectionString))
            using (var command = con.CreateCommand())
            {
                con.Open();
                using (var ds = DALHelper.GetDataSet(sql, command, param, CommandType.Text))
                {
                    return ds.Tables[0].Rows.Cast<DataRow>().Select(row =>
                    {
                        // The same Settings are used here, so properties ignored on save keep
                        // their defaults.
                        var product = JsonConvert.DeserializeObject<LazadaProduct>(row["Data"].ToString(), Settings);
                        product.LocalId = Convert.ToInt32(row["LocalId"]);
                        if (marks != null)
                            product.Marks = new MarkCollection((row["Marks"] as string).GetMarks(marks));
                        return product;
                    }).ToArray();
                }
            }
        }

        /// <summary>
        /// Runs the writes in one transaction under the shop's lock.
        /// </summary>
        private void Write(Action<SQLiteCommand> write)
        {
            // The lock is keyed by ShopIdentity, or by ShopId as text when that is null, so writes
            // for the same shop never overlap.
            var dbLock = DALHelper.GetCurrentDBLock(CurrentShop.ShopIdentity ?? CurrentShop.ShopId.ToString());
            dbLock.WaitOne();
            try
            {
                using (var con = new SQLiteConnection(CurrentShop.ProductConnectionString))
                {
                    con.Open();
                    using (var tran = con.BeginTransaction())
                    using (var command = con.CreateCommand())
                    {
                        // Every statement the callback runs must be enlisted in the transaction
                        // for the single commit to cover it.
                        command.Transaction = tran;
                        write(command);
                        // If the callback throws, Commit is skipped and disposing the transaction
                        // rolls it back, so a multi-row delete or mark update is all or nothing.
                        // The finally block still releases the lock.
                        tran.Commit();
                    }
                }
            }
            finally
            {
                dbLock.Set();
            }
        }
    }
}
