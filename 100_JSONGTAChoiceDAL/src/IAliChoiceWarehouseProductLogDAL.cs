/*
 * Declares a save keyed by shop, item and product ids, plus DeleteSeven.
 */
namespace JSON.GTA.Choice.DAL
{
   public interface IAliChoiceWarehouseProductLogDAL
    {
        bool Save(long ShopId, long ScItemId, long ProductId, string OperationalMatters);

        bool DeleteSeven();
    }
}
