/*
 * Find-and-replace over an HTML value. Both the value and the search text are passed through
 * HtmlHelper.Format before StringUtility.Replace runs.
 */
using System;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Utilities;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class FindAndReplaceHtmlProcessor : FindAndReplaceTextProcessor
    {
        public FindAndReplaceHtmlProcessor(bool isMultiline)
            : base(isMultiline)
        { }
        protected override string Process(string value, FindAndReplaceTextProcessor.Info argument)
        {
            try
            {
                // Skips an empty value, a null argument, and the case where the find and replace
                // texts are equal.
                if (!string.IsNullOrEmpty(value) &&
                    argument != null &&
                    argument.FindText != argument.ReplaceText)
                {
                    var valueFormat = HtmlHelper.Format(value);

                    var findTextByFormat = HtmlHelper.Format(argument.FindText);

                    // Only the value and the search text are formatted; the replacement text is
                    // inserted as given.
                    return StringUtility.Replace(valueFormat, findTextByFormat, argument.ReplaceText, argument.IgnoreCase);
                }
            }
            catch
            {
            }
            // Also reached after any exception, so the original value is returned.
            return value;
        }
    }
}
