/*
 * Removes a leading piece of HTML from the value. The value and the text to remove are both
 * formatted with HtmlHelper.Format before the match is tried.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopyy.BatchEdit;

namespace JSON.GTA.Shopify.BatchEdit.Processor
{
    /// <summary>
    ///     前面移除Html文本。
    /// </summary>
    internal class FrontRemoveHtmlProcessor : FrontRemoveTextProcessor
    {
        /// <summary>
        ///     初始化一个文本处理器实例。
        /// </summary>
        /// <param name="isMultiline"> 是否是多行文本。 </param>
        public FrontRemoveHtmlProcessor(bool isMultiline)
            : base(isMultiline)
        {
        }

        protected override string Process(string value, Info argument)
        {
            try
            {
                if (argument is object)
                {
                    string oldValue = HtmlHelper.Format(value);
                    string text = HtmlHelper.Format(argument.Text);
                    // On success the result comes from the formatted value. If the removal does
                    // not apply, or anything throws, the original unformatted value is returned.
                    if (TryFrontRemoveText(oldValue, text, argument.IgnoreCase, out string newValue))
                    {
                        return newValue;
                    }
                }
            }
            catch // nocode
            {
            }

            return value;
        }
    }
}
