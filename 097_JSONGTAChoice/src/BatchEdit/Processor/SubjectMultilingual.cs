/*
 * Base for processors that rewrite a product subject in one locale. Subclasses convert a single
 * string, and the list overload applies that conversion to the subject whose Locale matches the
 * pair's locale. It returns a new list paired with the same locale.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    abstract class SubjectMultilingual<Arg> : ProcessorBase<KeyValuePair<List<ChoiceProductSubject>, Locale>, Arg>
    {
        protected abstract string ConvertString(string value, Arg argument);

        protected KeyValuePair<List<ChoiceProductSubject>, Locale> ConvertString(KeyValuePair<List<ChoiceProductSubject>, Locale> value, Arg argument)
        {
            var list = value.Key.ToList();
            // A Locale.none placeholder is appended to the copy and removed again before returning,
            // so the returned list has the same length as the input.
            var placeholder = new ChoiceProductSubject() { Locale = JSON.GTA.Ali.Entity.Locale.none };
            list.Add(placeholder);

            // Only the first subject with the target locale is converted. The loop variable refers
            // to the same objects as the input list, so the input's subjects change too.
            foreach (var item in list)
            {
                if (value.Value == item.Locale)
                {
                    item.Subject = ConvertString(item.Subject, argument);
                    break;
                }
            }
            list.Remove(placeholder);
            return new KeyValuePair<List<ChoiceProductSubject>, Locale>(new List<ChoiceProductSubject>(list), value.Value);
        }
    }
}
