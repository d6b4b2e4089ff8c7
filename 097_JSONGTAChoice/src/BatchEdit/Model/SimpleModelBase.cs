/*
 * Narrows ModelBase to models whose read value and edit value share one type, so Process passes
 * the whole value and argument to the processor and returns its result.
 */
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 简单的批量编辑数据提供者， 抽象 提供了Process方法的实现
    /// 
    /// 使用默认复制的方式提交了 GetValue  
    /// </summary>
    public abstract class SimpleModelBase<T> : ModelBase<T, T>
    {
        public abstract override string Title { get; }

        protected abstract override JSON.GTA.BatchEditBase.IProcessor[] GenProcessors();

        protected abstract override T GetValue(ChoiceProductInfo product);

        protected abstract override void SetValue(ref ChoiceProductInfo product, T value);

        /// <summary>
        /// 处理一个值。
        /// </summary>
        /// <param name="value">初始值。</param>
        /// <param name="processor">处理指令。</param>
        /// <param name="argument">处理参数。</param>
        /// <returns>结果值。</returns>
        protected override T Process(T value, JSON.GTA.BatchEditBase.IProcessor processor, object argument)
        {
            // The processor's result replaces the value entirely; how a null value is handled is
            // left to the processor.
            return processor.Process(value, argument);
        }
    }
}
