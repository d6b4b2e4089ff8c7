/*
 * Checks one OnlineShop and reports its token's expiration as a bool.
 */
using JSON.GTA.Entity;

namespace JSON.GTA
{
    public interface ICheckToken
    {
        bool CheckTokenIsExpiration(OnlineShop shop);
    }
}
