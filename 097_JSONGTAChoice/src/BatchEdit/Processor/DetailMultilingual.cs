/*
 * Base for processors that edit the detail of one locale of a product. The processed value pairs
 * the product's per-locale detail entries with the locale to edit. Subclasses supply the
 * block-level Convert, and the pair-level Convert runs it through the list-level Convert. By
 * default only the web detail is converted, and an entry is added when the locale has none.
 */
using JSON.GTA.Ali.BatchEdit.Processor;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    abstract class DetailMultilingual<Arg> : ProcessorBase<KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale>, Arg>
    {
        public abstract override string Title { get; }

        protected abstract override Arg GetArgumentDefault();

        protected abstract override KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> Process(KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> value, Arg argument);

        protected abstract List<ProductDetailNew> Convert(List<ProductDetailNew> value, Arg argument);

        public virtual void Convert(List<DeTailLocale> values, Locale locale, Arg argument)
        {

            var converted = Convert(values?.FirstOrDefault(o => o.LocaleType == locale)?.WebDetail, argument);
            if (values.FirstOrDefault(o => o.LocaleType == locale) != null)
            {
                values.FirstOrDefault(o => o.LocaleType == locale).WebDetail = converted;
            }
            else
            {
                values.Add(new DeTailLocale
                {
                    LocaleType = locale,
                    WebDetail = converted,
                });
            }
        }

        public bool IsMultiline
        {
            get { return true; }
        }

        protected KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> Convert(KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> value, Arg argument)
        {
            // ToList copies the entries into a new list, so adding an entry never touches the
            // incoming read-only collection. Changes to existing entries still reach the same
            // objects.
            var vs = value.Key?.ToList();
            if (!vs.IsEmptyAndGreaterThanZero()) vs = new List<DeTailLocale>();
            // The locale is converted only when it is a defined member of Locale; any other value
            // returns the entries unchanged.
            foreach (var l in typeof(Locale).GetEnumValues().OfType<Locale>().ToArray())
            {
                if (value.Value == l)
                {
                    Convert(vs, l, argument);
                    break;
                }
            }
            return new KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale>(new ReadOnlyCollection<DeTailLocale>(vs), value.Value);
        }
    }
}
