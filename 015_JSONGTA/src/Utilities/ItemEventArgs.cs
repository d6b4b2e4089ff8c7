using System;


namespace JSON.GTA.Utilities
{
    /// <inheritdoc />
    /// <summary>
    /// 泛型传参
    /// </summary>
    /// <typeparam name="T">参数类型</typeparam>
    public class ItemEventArgs<T> : EventArgs
    {
        /// <summary>
        /// 参数值
        /// </summary>
        public T Item { get; private set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="item"></param>
        public ItemEventArgs(T item)
        {
            // Item has a private setter, so handlers always see the value given at construction.
            Item = item;
        }
    }
}
