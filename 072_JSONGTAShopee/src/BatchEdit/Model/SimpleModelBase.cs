using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Shopee.BatchEdit.Model
{
    /// <summary>
    /// Field model whose value and processed value have the same type.
    /// </summary>
    public abstract class SimpleModelBase<T> : ModelBase<T, T>
    {
        protected override T Process(T value, IProcessor processor, object argument)
        {
            return (T)processor.Process(value, argument);
        }
    }
}
