/*
 * Holds one supply price and an Id, both stored as strings.
 */
namespace JSON.GTA.Choice.Entity
{
    public class ChoiceProductPrices
    {
        public string SupplyPrice { get; set; }

        public string Id { get; set; }
    }
}
