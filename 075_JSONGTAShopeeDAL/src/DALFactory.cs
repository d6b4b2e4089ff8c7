/*
 * Lazily creates one shared factory that hands out new product, category and product-mapping data
 * objects, each bound to the OnlineShop passed in.
 */
using JSON.GTA.Entity;

namespace JSON.GTA.Shopee.DAL
{
    public class DALFactory
    {
        private static DALFactory instance;
        public static DALFactory EnsureInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DALFactory();
                }
                return instance;
            }
        }

        /// <summary>
        /// Each call builds a new object; nothing is cached per shop.
        /// </summary>
        public IProductDAL CreateProductDAL(OnlineShop currentShop)
        {
            return new ProductDAL(currentShop);
        }

        public IProductCategoryDAL CreatePorductCategory(OnlineShop currentShop)
        {
            return new ProductCategoryDAL(currentShop);
        }

        public IProductMapping CreatePorducttMapping(OnlineShop currentShop)
        {
            return new ProductMapping(currentShop);
        }
    }
}
