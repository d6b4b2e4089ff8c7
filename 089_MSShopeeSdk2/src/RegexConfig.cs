/*
 * One rewrite rule for MessageTranslator: a regex pattern and the text that replaces its matches.
 */
namespace MS.Shopee.Sdk2
{
    public class RegexConfig
    {
        public string Pattern
        {
            get;
            set;
        }

        public string Replacement
        {
            get;
            set;
        }
    }
}
