/*
 * Base for models edited through a pick-list. Subclasses describe how to compare two values, how
 * to read the available items and how to refresh them, and GenProcessors passes those three
 * delegates into a single ComboProcessor.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using System;
using System.Collections.Generic;


namespace JSON.GTA.Choice.BatchEdit.Model
{
    abstract class ComboModelBase<T> : SimpleModelBase<T>
    {
        public override abstract string Title { get; }


        protected abstract override T GetValue(ChoiceProductInfo product);

        protected abstract override void SetValue(ref ChoiceProductInfo product, T value);

        protected abstract Func<T, T, bool> CreateCompareMethod();

        protected abstract Func<IEnumerable<T>> CreateReadItemsMethod();

        protected abstract Func<IEnumerable<T>> CreateRefreshItemsMethod();

        /// <summary>
        /// Each call builds fresh delegates from the subclass factories.
        /// </summary>
        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[] { new ComboProcessor<T>(this.CreateCompareMethod(), this.CreateReadItemsMethod(), this.CreateRefreshItemsMethod()) };
        }
    }
}
