/*
 * Hands out Lazada data-access objects from one shared factory created on first use of
 * EnsureInstance; each create call builds a new ProductDAL or ProductCategoryDAL for the given
 * shop, so no data object is cached.
 */
namespace JSON.GTA.Lazada.DAL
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

        public IProductDAL CreateProductDAL(JSON.GTA.Entity.OnlineShop currentShop)
        {
                return new ProductDAL(currentShop);
        }
        public IProductCategoryDAL CreatePorductCategory(JSON.GTA.Entity.OnlineShop currentShop)
        {
            return new ProductCategoryDAL(currentShop);
        }

    }
}
