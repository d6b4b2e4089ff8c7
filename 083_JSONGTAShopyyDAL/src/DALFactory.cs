/*
 * Hands out product and category data-access objects bound to a shop, through one shared static
 * instance. Each Create call first passes that shop's connection string and a schema script name
 * to DALHelper.EnsureSchema, then builds the object, so the schema step runs on every call.
 */
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.DAL.Sqlite;

namespace JSON.GTA.Shopyy.DAL
{
    /// <summary>
    /// Hands out data-access objects bound to one shop.
    /// </summary>
    public class DALFactory
    {
        private static readonly DALFactory instance = new DALFactory();

        public static DALFactory EnsureInstance
        {
            get { return instance; }
        }

        public IProductDAL CreateProductDAL(OnlineShop currentShop)
        {
            DALHelper.EnsureSchema(currentShop.ProductConnectionString, "ProductSchema.sql");
            return new ProductDAL(currentShop);
        }

        public IProductCategoryDAL CreateProductCategoryDAL(OnlineShop currentShop)
        {
            DALHelper.EnsureSchema(currentShop.CommonDBConnStr, "CommonSchema.sql");
            return new ProductCategoryDAL(currentShop);
        }
    }
}
