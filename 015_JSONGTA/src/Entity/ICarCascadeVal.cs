/*
 * Identifies a value by two long ids: its attribute and the value.
 */
namespace JSON.GTA.Entity
{
    public interface ICarCascadeVal
    {
        long AttrId { get; }
        long AttrValueId { get; }
    }
}
