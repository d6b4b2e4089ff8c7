using System;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Processor
#else
namespace GTA.Collect.BatchEdit.Processor
#endif
{
    class FindAndReplaceHtmlProcessor:FindAndReplaceTextProcessor
    {
        public FindAndReplaceHtmlProcessor(bool isMultiline)
            : base(isMultiline)
        {

        }
        protected override string Process(string value, Info argument)
        {
            try
            {
                if (string.IsNullOrEmpty(value) == false &&
                   argument != null && argument.FindText != argument.ReplaceText)
                {
                    var value2 = HtmlHelper.Format(value);
                    var findText2 = HtmlHelper.Format(argument.FindText);
                    return JSON.GTA.Utilities.StringUtility.Replace(value2, findText2, argument.ReplaceText, argument.IgnoreCase);
                }
            }
            catch { }
            return value;
        }
    }
}
