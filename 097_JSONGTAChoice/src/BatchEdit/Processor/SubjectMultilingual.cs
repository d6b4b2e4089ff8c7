using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    /// <summary>
    /// Applies a string conversion to the title of one locale inside a product's list of
    /// per-language titles.
    /// </summary>
    abstract class SubjectMultilingual<Arg> : ProcessorBase<KeyValuePair<List<ChoiceProductSubject>, Locale>, Arg>
    {
        protected abstract string ConvertString(string value, Arg argument);

        protected KeyValuePair<List<ChoiceProductSubject>, Locale> ConvertString(KeyValuePair<List<ChoiceProductSubject>, Locale> value, Arg argument)
        {
            var list = value.Key.ToList();
            // A Locale.none entry is always appended to the copy, so the returned list is one item
            // longer than the input.
            list.Add(new ChoiceProductSubject() { Locale = JSON.GTA.Ali.Entity.Locale.none });

            foreach (var item in list)
            {
                if (value.Value == item.Locale)
                {
                    item.Subject = ConvertString(item.Subject, argument);
                    // Only the first entry with the target locale is converted.
                    break;
                }
            }
            return new KeyValuePair<List<ChoiceProductSubject>, Locale>(new List<ChoiceProductSubject>(list), value.Value);
        }
    }
}
