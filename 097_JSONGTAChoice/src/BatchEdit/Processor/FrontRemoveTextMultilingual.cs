/*
 * Strips a given piece of text from the start or the end of each product subject, depending on the
 * State flag. State true selects front removal and false selects end removal, and it also picks
 * the title and the UI template key. The argument carries the text to find and whether case is
 * ignored. Process passes the subject-list/locale pair to a ConvertString overload on the base
 * class, which applies the string ConvertString below.
 */
#region

using System.Collections.Generic;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;

#endregion

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    internal class FrontRemoveTextMultilingual:SubjectMultilingual<TextProcessorByIgnoreCase.Info>
    {
        public bool State { get; set; }

        public FrontRemoveTextMultilingual(bool state)
        {
            State = state;
        }

        #region Overrides of ProcessorDefinition

        public override string Title
        {
            get { return State ? "前面移除" : "后面移除"; }
        }

        public override string DataTemplateKey
        {
            get { return State?"FrontRemoveTextProcessor":"BehindRemoveTextProcessor"; }
        }

        /// <summary>
        /// Returns the input unchanged when the argument or value is null, or when the text is not
        /// found at the chosen end. The empty target from a failed Try method is never returned.
        /// </summary>
        protected override string ConvertString(string value, TextProcessorByIgnoreCase.Info argument)
        {
            string target;
            if (State)
            {
                if (argument != null && value != null && TryFrontRemoveText(value, argument.Text, argument.IgnoreCase, out target))
                    return target;
                return value;
            }
            else
            {
                if (argument != null && value != null && TryBehindRemoveText(value, argument.Text, argument.IgnoreCase, out target))
                    return target;
                return value;
            }
        }

        protected virtual bool TryFrontRemoveText(string source, string findText, bool ignoreCase, out string target)
        {
            // The strict greater-than means a value equal to the find text is left as it is, not
            // emptied. For example, "ABCshirt" with find "abc" and ignoreCase true matches, and
            // the result is "shirt". string.Compare with a bool uses the current culture.
            if (source.Length > findText.Length && string.Compare(source.Substring(0, findText.Length), findText, ignoreCase) == 0)
            {
                target = source.Substring(findText.Length);
                return true;
            }
            target = string.Empty;
            return false;
        }

        protected virtual bool TryBehindRemoveText(string source, string findText, bool ignoreCase, out string target)
        {
            // Mirrors the front case on the tail. "shirtXL" with find "XL" gives "shirt", while a
            // source of just "XL" stays unchanged because its length is not greater.
            if (source.Length > findText.Length && string.Compare(source.Substring(source.Length - findText.Length), findText, ignoreCase) == 0)
            {
                target = source.Substring(0, source.Length - findText.Length);
                return true;
            }
            target = string.Empty;
            return false;
        }

        #endregion

        #region Overrides of SubjectProcessor<KeyValuePair<List<ChoiceProductSubject>,Locale>,Info>

        protected override KeyValuePair<List<ChoiceProductSubject>, Ali.Entity.Locale> Process(KeyValuePair<List<ChoiceProductSubject>, Ali.Entity.Locale> value, TextProcessorByIgnoreCase.Info argument)
        {
            #region 0


            // Resolves to the base-class ConvertString overload that takes the subject-list/locale
            // pair, not to the string version above.
            return ConvertString(value, argument);

            #endregion
        }

        protected override TextProcessorByIgnoreCase.Info GetArgumentDefault()
        {
            #region 0


            return new TextProcessorByIgnoreCase.Info();

            #endregion
        }
        #endregion
    }
}
