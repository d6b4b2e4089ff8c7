/*
 * Cleans HTML text by removing double-quoted inline style attributes and whole script elements
 * with regular expressions.
 */
using System.Windows.Forms;
using System.Text.RegularExpressions;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    /// <summary>
    /// 去除无效的HTML代码
    /// </summary>
    public class RemoveHtmlCharactersProcessor : TextProcessorBase<string>
    {
        WebBrowser _webBrowser;
        public RemoveHtmlCharactersProcessor(bool isMultiline)
            : base(isMultiline)
        {
            // A WebBrowser control is created with each processor instance.
            _webBrowser = new WebBrowser();
        }
        public override string DataTemplateKey
        {
            get
            {
                return "NullDataTemplate";
            }
        }
        public override string Title
        {
            get
            {
                return "去除无效Html代码";
            }
        }
        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }
        protected override string Process(string Htmlstring, string argument)
        {
            // A null input returns the argument, which defaults to an empty string, instead of
            // null.
            if (Htmlstring == null)
            {
                return argument;
            }

            // [^"]+ needs at least one character, so style="" and single-quoted styles stay. <p
            // style="color:red"> becomes <p >.
            Htmlstring = Regex.Replace(Htmlstring, "style=\"[^\"]+\"", "", RegexOptions.IgnoreCase);
            // Singleline lets a script whose body crosses a line break match as well.
            Htmlstring = Regex.Replace(Htmlstring, @"<script[^>]*?>.*?</script>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // Any other markup, including unquoted or single-quoted style attributes, is returned
            // as it was.
            return Htmlstring;
        }
    }
}
