using System;
using System.Collections.Generic;
using JSON.GTA.BatchEditBase;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Model
#else
namespace GTA.Collect.BatchEdit.Model
#endif
{
    abstract class ComboModelBase<T> : SimpleModelBase<T>
    {
        public override abstract string Title { get; }

        protected abstract override T GetValue(Entity.ShopyyProduct product);

        protected abstract override void SetValue(ref Entity.ShopyyProduct product, T value);

        protected abstract Func<T, T, bool> CreateCompareMethod();
        protected abstract Func<IEnumerable<T>> CreateReadItemsMethod();
        protected abstract Func<IEnumerable<T>> CreateRefreshItemsMethod();

        protected override IProcessor[] GenProcessors()
        {

            var ProFrontReplaceItem = new ComboProcessor<T>(CreateCompareMethod(), CreateReadItemsMethod(), CreateRefreshItemsMethod());

            return new IProcessor[] { ProFrontReplaceItem };
        }
    }
}
