/*
 * Exposes child CarCascadeAttr items through a collection that callers cannot modify.
 */
using System.Collections.ObjectModel;

namespace JSON.GTA.Entity
{
    public interface ICarCascadeAttr
    {
        ReadOnlyCollection<CarCascadeAttr> Children { get; }
    }
}
