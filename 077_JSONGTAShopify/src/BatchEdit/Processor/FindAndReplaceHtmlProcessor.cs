/*
 * Runs find-and-replace over HTML text. The field value and the search text are both passed
 * through HtmlHelper.Format first, so the search runs on the formatted form of the markup.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopyy.BatchEdit;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopify.BatchEdit.Processor
{
    /// <summary>
    ///     查找与替换Html文本。
    /// </summary>
    internal class FindAndReplaceHtmlProcessor : FindAndReplaceTextProcessor
    {
        public FindAndReplaceHtmlProcessor(bool isMultiline)
            : base(isMultiline)
        {
        }

        protected override string Process(string value, FindAndReplaceTextProcessor.Info argument)
        {
            try
            {
                // Nothing happens when the value is empty, when there is no argument, or when the
                // find text equals the replace text. Any exception is swallowed, and the original
                // value is returned.
                if (!string.IsNullOrEmpty(value) && argument is object && argument.FindText != argument.ReplaceText)
                {
                    string oldValue = HtmlHelper.Format(value);
                    string findText = HtmlHelper.Format(argument.FindText);
                    // The result is built from the formatted value, so the returned text is
                    // reformatted even when the search text is not found.
                    return StringUtility.Replace(oldValue, findText, argument.ReplaceText, argument.IgnoreCase);
                }
            }
            catch // nocode
            {
            }

            return value;
        }
    }
}
