using System;
using System.Collections.Generic;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    /// <summary>
    /// 使用下拉框列表的Model
    /// </summary>
    /// <typeparam name="T"></typeparam>
    abstract class ComboModelBase<T> : SimpleModelBase<T>
    {
        public override abstract string Title { get; }

        /// <summary>
        /// 获取对象的方法
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        protected abstract override  T GetValue(LazadaProduct product);

        /// <summary>
        /// 设置对象到产品方法
        /// </summary>
        /// <param name="product"></param>
        /// <param name="value"></param>
        protected abstract override void SetValue(ref LazadaProduct product, T value);

        /// <summary>
        /// 比较是否相同的方法
        /// </summary>
        /// <returns></returns>
        protected abstract Func<T, T, bool> CreateCompareMethod();

        /// <summary>
        /// 读取备选项的方法
        /// </summary>
        /// <returns></returns>
        protected abstract Func<IEnumerable<T>> CreateReadItemsMethod();

        /// <summary>
        /// 刷新备选项的方法
        /// 如果不需要刷新的情况，可以返回null
        /// </summary>
        /// <returns></returns>
        protected  abstract Func<IEnumerable<T>> CreateRefreshItemsMethod();

        /// <summary>
        /// Builds a single combo processor from the three methods subclasses supply; the refresh
        /// method may be null.
        /// </summary>
        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]    {
                new ComboProcessor<T>(
                    CreateCompareMethod(),
                    CreateReadItemsMethod(),
                    CreateRefreshItemsMethod()
                )
            };
        }
    }
}
