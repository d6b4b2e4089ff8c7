using JSON.GTA.BatchEditBase;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Processor
#else
namespace GTA.Collect.BatchEdit.Processor
#endif
{
    class BehindRemoveHtmlProcessor : BehindRemoveTextProcessor
    {
        public BehindRemoveHtmlProcessor(bool isMultiline)
            : base(isMultiline)
        {
        }
        protected override string Process(string value, Info argument)
        {
            try
            {
                if (argument != null)
                {
                    var value2 = HtmlHelper.Format(value);
                    var findText2 = HtmlHelper.Format(argument.Text);

                    var newValue2 = string.Empty;
                    if (TryBehindRemoveText(value2, findText2, argument.IgnoreCase, out newValue2))
                    {
                        return newValue2;
                    }
                }
            }
            catch { }
            return value;
        }
    }
}
