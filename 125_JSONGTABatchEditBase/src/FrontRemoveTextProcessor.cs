namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// Removes the argument's text from the start of the text, where it stands there.
    /// </summary>
    public class FrontRemoveTextProcessor : TextProcessorByIgnoreCase
    {
        public FrontRemoveTextProcessor(bool isMultlLine)
            : base(isMultlLine)
        {
        }

        public override string Title
        {
            get { return "前面移除"; }
        }

        public override string DataTemplateKey
        {
            get { return "FrontRemoveTextProcessor"; }
        }

        protected override string Process(string value, Info argument)
        {
            string target;
            if (argument != null && TryFrontRemoveText(value, argument.Text, argument.IgnoreCase, out target))
                return target;
            return value;
        }

        /// <summary>
        /// True when <paramref name="source"/> is longer than <paramref name="findText"/> and starts with it;
        /// a text equal to the one removed is never emptied.
        /// </summary>
        protected bool TryFrontRemoveText(string source, string findText, bool ignoreCase, out string target)
        {
            if (source != null && !string.IsNullOrEmpty(findText) && source.Length > findText.Length
                && string.Compare(source.Substring(0, findText.Length), findText, ignoreCase) == 0)
            {
                target = source.Substring(findText.Length);
                return true;
            }
            target = string.Empty;
            return false;
        }
    }
}
