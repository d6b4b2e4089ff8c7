/*
 * Prepends the argument to a text field's value; the inherited string check flags an empty
 * argument as an error.
 */
namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// Adds the argument before the text.
    /// </summary>
    public class FrontAddTextProcessor : TextProcessorByString
    {
        public FrontAddTextProcessor(bool isMultlLine)
            : base(isMultlLine)
        {
        }

        public override string Title
        {
            get { return "前面添加"; }
        }

        public override string DataTemplateKey
        {
            get { return "FrontAddTextProcessor"; }
        }

        protected override string Process(string value, string argument)
        {
            // For example, argument "A-" and value "12" give "A-12"; a null value gives just the
            // argument.
            return argument + value;
        }
    }
}
