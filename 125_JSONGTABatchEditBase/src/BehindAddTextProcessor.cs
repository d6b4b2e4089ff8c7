/*
 * Appends the argument to the end of a value, so "red car" with " 2x" gives "red car 2x".
 */
namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// Adds the argument after the text.
    /// </summary>
    public class BehindAddTextProcessor : TextProcessorByString
    {
        public BehindAddTextProcessor(bool isMultlLine)
            : base(isMultlLine)
        {
        }

        public override string Title
        {
            get { return "后面添加"; }
        }

        public override string DataTemplateKey
        {
            get { return "BehindAddTextProcessor"; }
        }

        protected override string Process(string value, string argument)
        {
            // C# treats a null operand as empty text, so a null argument returns the value
            // unchanged.
            return value + argument;
        }
    }
}
