/*
 * Turns a combo-box style batch-edit model into a processor. A subclass supplies the title, how a
 * value of T is read from and written back to a product, how two values compare, and how the item
 * list is read and refreshed. GenProcessors hands those three factories to a single
 * ComboProcessor.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    internal abstract class ComboModelBase<T> : SimpleModelBase<T>
    {
        public abstract override string Title { get; }
        protected abstract override T GetValue(AriseProduct product);

        protected abstract override void SetValue(ref AriseProduct product, T value);

        protected abstract Func<T, T, bool> CreateCompareMethod();

        protected abstract Func<IEnumerable<T>> CreateReadItemsMethod();

        protected abstract Func<IEnumerable<T>> CreateRefreshItemsMethod();

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return new BatchEditBase.IProcessor[]
                {
                    new BatchEditBase.ComboProcessor<T>(this.CreateCompareMethod(), this.CreateReadItemsMethod(), this.CreateRefreshItemsMethod())
                };
        }
    }
}
