/*
 * Narrows ModelBase to fields processed in one step, where the stored and processed values share
 * type T.
 */
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    /// <summary>
    /// 简化操作
    /// 只有一阶处理的情况
    /// </summary>
    public abstract class SimpleModelBase<T> : ModelBase<T, T>
    {
        public abstract override string Title { get; }
        protected abstract override IProcessor[] GenProcessors();
        protected abstract override T GetValue(LazadaProduct product);
        protected abstract override void SetValue(ref LazadaProduct product, T value);

        protected override T Process(T value, IProcessor processor, object argument)
        {
            // For value types the cast unboxes: a null result, or one boxed as a different type
            // such as an int for double, throws.
            return (T)processor.Process(value, argument);
        }
    }
}
