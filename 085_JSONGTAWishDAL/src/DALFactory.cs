/*
 * Hands out the data-access objects for one shop. Each static method wraps the given OnlineShop in
 * the matching Sqlite implementation and returns it as its interface, so callers of this factory
 * see only the interface type.
 */
using JSON.GTA.DAL.Dapper;
using JSON.GTA.Entity;
using JSON.GTA.Wish.DAL.Sqlite;

namespace JSON.GTA.Wish.DAL
{
    public class DALFactory
    {
        public static IOrderDAL CreateOrderDAL(OnlineShop currentShop)
        {
            return new Sqlite.OrderDAL(currentShop);
        }

        public static IShopDAL CreateShopDAL(OnlineShop currentShop)
        {
            return new Sqlite.ShopDAL(currentShop);
        }

        public static IProductDAL CreateProductDAL(OnlineShop currentShop)
        {
            return new Sqlite.ProductDAL(currentShop);
        }

        public static IProductAttrDAL CreateProductAttrDAL(OnlineShop currentShop)
        {
            return new Sqlite.ProductAttrDAL(currentShop);
        }
    }
}
