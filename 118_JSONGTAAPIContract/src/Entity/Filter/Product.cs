/*
 * A class with no members, so its instances carry no data.
 */
namespace JSON.GTA.API.Contract.Entity.Filter
{
    public class Product
    {
    }
}
