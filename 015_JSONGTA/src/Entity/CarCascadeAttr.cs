/*
 * An empty class: it declares no members and carries no data.
 */
namespace JSON.GTA.Entity
{
    public class CarCascadeAttr
    {
    }
}
