/*
 * Bit flags per shop platform; All ORs all four, giving 15.
 */
namespace JSON.GTA.GtaAttribute
{
    public enum FilterShopEnum
    {
        Ali=1, Wish=2, DhGate=4, Ebay=8, All=Ali|Wish|DhGate|Ebay,
    }
}
