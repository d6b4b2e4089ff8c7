using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// Sets the field to an item chosen from a list.
    /// </summary>
    public class ComboProcessor<T> : ProcessorBase<T, T>
    {
        private readonly Func<T, T, bool> _compare;
        private readonly Func<IEnumerable<T>> _readItems;
        private readonly Func<IEnumerable<T>> _refreshItems;
        private T[] _items;

        /// <param name="compare">Whether two items are the same one.</param>
        /// <param name="readItems">Reads the items to choose from.</param>
        /// <param name="refreshItems">Reads them again from their source; null when they never change.</param>
        public ComboProcessor(Func<T, T, bool> compare, Func<IEnumerable<T>> readItems, Func<IEnumerable<T>> refreshItems)
        {
            if (compare == null)
                throw new ArgumentNullException("compare");
            if (readItems == null)
                throw new ArgumentNullException("readItems");
            _compare = compare;
            _readItems = readItems;
            _refreshItems = refreshItems;
        }

        public override string Title
        {
            get { return "修改为"; }
        }

        public override string DataTemplateKey
        {
            get { return "ComboProcessor"; }
        }

        /// <summary>The items to choose from, read on first use.</summary>
        public IEnumerable<T> Items
        {
            get
            {
                if (_items == null)
                    _items = (_readItems() ?? Enumerable.Empty<T>()).ToArray();
                return _items;
            }
        }

        /// <summary>Reads the items again, keeping the chosen one where it is still in the list.</summary>
        public void Refresh()
        {
            if (_refreshItems == null)
                return;
            _items = (_refreshItems() ?? Enumerable.Empty<T>()).ToArray();
            OnPropertyChanged("Items");
            SetArgument(Argument);
        }

        protected override T GetArgumentDefault()
        {
            return default(T);
        }

        protected override string VerifyArgument(T argument)
        {
            return argument == null ? "请选择一项" : string.Empty;
        }

        protected override T Process(T value, T argument)
        {
            return argument;
        }

        /// <summary>An argument read back from a template is matched to its item in the list, so the list shows it chosen.</summary>
        public override void SetArgument(object argument)
        {
            base.SetArgument(argument);
            var chosen = Argument;
            if (chosen != null)
            {
                foreach (var item in Items)
                {
                    if (_compare(item, chosen))
                    {
                        base.SetArgument(item);
                        return;
                    }
                }
            }
        }
    }
}
