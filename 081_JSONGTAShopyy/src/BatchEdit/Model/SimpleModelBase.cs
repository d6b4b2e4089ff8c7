/*
 * Narrows ModelBase to models whose edited value has one type. Process hands the value straight to
 * the processor and returns the processor's result unchanged.
 */
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    public abstract class SimpleModelBase<T> : ModelBase<T, T>
    {
        public abstract override string Title { get; }
        protected abstract override IProcessor[] GenProcessors();

        protected abstract override T GetValue(ShopyyProduct product);


        protected abstract override void SetValue(ref ShopyyProduct product, T value);

        /// <summary>
        /// There is no wrapping step: the field value and the processor's result share type T.
        /// </summary>
        protected override  T Process(T value, IProcessor processor, object argument)
        {
            return processor.Process(value, argument);
        }

    }
}
