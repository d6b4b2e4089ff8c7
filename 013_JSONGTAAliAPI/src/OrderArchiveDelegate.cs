/*
 * Declares the signature used to load one AliOrder by shop and order id.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.API
{
    public class OrderArchiveDelegate
    {
        public delegate AliOrder LoadOrder(OnlineShop currentShop, long orderId);
    }
}
