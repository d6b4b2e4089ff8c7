/*
 * Removes text from the end of an HTML value. Both the value and the search text go through
 * HtmlHelper.Format before matching. Any other outcome returns the value exactly as it came in.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Utilities;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class BehindRemoveHtmlProcessor : BehindRemoveTextProcessor
    {
        public BehindRemoveHtmlProcessor(bool isMultiline)
              : base(isMultiline)
        { }
        protected override string Process(string value, TextProcessorByIgnoreCase.Info argument)
        {
            try
            {
                if (argument != null)
                {
                    // The search text is formatted the same way as the value, so both are compared
                    // in the same form.
                    var valueFormat = HtmlHelper.Format(value);
                    var findTextByFormat = HtmlHelper.Format(argument.Text);

                    string str_OutPut;
                    // On success the result is built from the formatted value, not from the
                    // original string.
                    if (this.TryBehindRemoveText(valueFormat, findTextByFormat, argument.IgnoreCase, out str_OutPut))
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
