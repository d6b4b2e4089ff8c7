/*
 * Lets code read and change a count on any implementing type.
 */
namespace JSON.GTA.Entity
{
    public interface IQuantity
    {
        int Quantity { get; set; }
    }
}
