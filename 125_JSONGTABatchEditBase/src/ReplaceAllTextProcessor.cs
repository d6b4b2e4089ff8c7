namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// Puts the argument in place of the whole text; an empty argument empties it.
    /// </summary>
    public class ReplaceAllTextProcessor : TextProcessorByString
    {
        public ReplaceAllTextProcessor(bool isMultlLine)
            : base(isMultlLine)
        {
        }

        public override string Title
        {
            get { return "全部替换"; }
        }

        public override string DataTemplateKey
        {
            get { return "ReplaceAllTextProcessor"; }
        }

        protected override string VerifyArgument(string argument)
        {
            return string.Empty;
        }

        protected override string Process(string value, string argument)
        {
            return argument;
        }
    }
}
