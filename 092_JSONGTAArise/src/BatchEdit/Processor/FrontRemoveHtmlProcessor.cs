/*
 * Removes text from the start of an HTML value. The value and the search text are both formatted
 * with HtmlHelper.Format before matching.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Utilities;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class FrontRemoveHtmlProcessor : FrontRemoveTextProcessor
    {
        public FrontRemoveHtmlProcessor(bool isMultiline)
              : base(isMultiline)
        { }
        protected override string Process(string value, TextProcessorByIgnoreCase.Info argument)
        {
            try
            {
                if (argument != null)
                {
                    // The value and the search text go through the same formatting, so they are
                    // compared in one form.
                    var valueFormat = HtmlHelper.Format(value);
                    var findTextByFormat = HtmlHelper.Format(argument.Text);

                    string str_OutPut;
                    // On success the result comes from the formatted value, not from the original
                    // string.
                    if (this.TryFrontRemoveText(valueFormat, findTextByFormat, argument.IgnoreCase, out str_OutPut))
                    {
                        return str_OutPut;
                    }
                }
            }
            catch
            {
            }

            // Reached on a null argument, on no match, or after any exception, so the input passes
            // through unchanged.
            return value;
        }
    }
}
