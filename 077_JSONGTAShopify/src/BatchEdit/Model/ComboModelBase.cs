/*
 * Turns a single-valued product field into a pick-one editor. Subclasses supply the value
 * accessors plus three delegates: compare, read items and refresh items. GenProcessors packs those
 * delegates into a single ComboProcessor.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.Entity;
using System;
using System.Collections;
using System.Collections.Generic;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    internal abstract class ComboModelBase<T> : SimpleModelBase<T>
    {
        public abstract override string Title { get; }


        protected override abstract T GetValue(ShopifyProduct product);



        protected override abstract void SetValue(ref ShopifyProduct product, T value);



        protected abstract Func<T, T, bool> CreateCompareMethod();

        protected abstract Func<IEnumerable<T>> CreateReadItemsMethod();

        protected abstract Func<IEnumerable<T>> CreateRefreshItemsMethod();

        protected override IProcessor[] GenProcessors()
        {
            // Each call creates new delegates and a new processor from the subclass's Create
            // methods.
            return new IProcessor[] { new ComboProcessor<T>(CreateCompareMethod(), CreateReadItemsMethod(), CreateRefreshItemsMethod()) };
        }
    }
}
