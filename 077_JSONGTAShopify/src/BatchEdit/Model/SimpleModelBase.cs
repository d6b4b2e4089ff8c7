/*
 * Base for models whose stored value and processed value share one type T, so the transform step
 * is just the selected processor applied to the value.
 */
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    /// <summary>
    /// 类型一致的父类
    /// </summary>
    /// <typeparam name="T">业务类型，处理类型两者都一样</typeparam>
    public abstract class SimpleModelBase<T> : ModelBase<T, T>
    {
        public abstract override string Title { get; }
        protected abstract override IProcessor[] GenProcessors();
        protected abstract override T GetValue(Entity.ShopifyProduct product);

        protected abstract override void SetValue(ref Entity.ShopifyProduct product, T value);

        protected override T Process(T value, IProcessor processor, dynamic argument)
        {
            // The processor's result becomes the new value that ModelBase passes to SetValue.
            return processor.Process(value, argument);
        }
    }
}
