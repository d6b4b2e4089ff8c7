/*
 * Hands out the shop's product and category data-access objects through one lazily created shared
 * instance. Before each is built, the matching SQLite tables are set up once: product tables in
 * the shop's material-center database, category tables in its common database.
 */
using JSON.GTA.Entity;

namespace JSON.GTA.Jumia.DAL
{
	public class DALFactory
	{
        private static DALFactory instance = null;
        /// <summary>
        /// 单例模式
        /// </summary>
        public static DALFactory EnsureInstance
        {
            get
            {
                if (instance == null)
                { instance = new DALFactory(); }
                return instance;
            }
        }
		public IProductDAL CreateProductDAL(OnlineShop currentShop)
		{
			DALHelper.EnsureSchema(currentShop.Databases[DatabaseType.MaterialCenter].ConnectionString, JumiaSchema.ProductSql);
			return new ProductDAL(currentShop);
		}

		public IProductCategoryDAL CreateProductCategoryDAL(OnlineShop currentShop)
		{
			DALHelper.EnsureSchema(currentShop.CommonDBConnStr, JumiaSchema.CategorySql);
			return new ProductCategoryDAL(currentShop);
		}
    }
}
