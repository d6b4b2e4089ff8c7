namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// Removes the argument's text from the end of the text, where it stands there.
    /// </summary>
    public class BehindRemoveTextProcessor : TextProcessorByIgnoreCase
    {
        public BehindRemoveTextProcessor(bool isMultlLine)
            : base(isMultlLine)
        {
        }

        public override string Title
        {
            get { return "后面移除"; }
        }

        public override string DataTemplateKey
        {
            get { return "BehindRemoveTextProcessor"; }
        }

        protected override string Process(string value, Info argument)
        {
            string target;
            if (argument != null && TryBehindRemoveText(value, argument.Text, argument.IgnoreCase, out target))
                return target;
            return value;
        }

        /// <summary>
        /// True when <paramref name="source"/> is longer than <paramref name="findText"/> and ends with it;
        /// a text equal to the one removed is never emptied.
        /// </summary>
        protected bool TryBehindRemoveText(string source, string findText, bool ignoreCase, out string target)
        {
            if (source != null && !string.IsNullOrEmpty(findText) && source.Length > findText.Length
                && string.Compare(source.Substring(source.Length - findText.Length), findText, ignoreCase) == 0)
            {
                target = source.Substring(0, source.Length - findText.Length);
                return true;
            }
            target = string.Empty;
            return false;
        }
    }
}
