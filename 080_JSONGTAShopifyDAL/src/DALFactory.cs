/*
 * Hands each caller a new ProductDAL after making sure the shop's product database and tables
 * exist.
 */
using JSON.GTA.Entity;

namespace JSON.GTA.Shopify.DAL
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
            // The setup runs once per connection string; later calls return at once.
            DALHelper.EnsureSchema(currentShop.ProductConnectionString);
            return new ProductDAL(currentShop);
        }
    }
}
