using JSON.GTA.BatchEditBase;
using System.Windows.Forms;
#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Processor
#else
namespace GTA.Collect.BatchEdit.Processor
#endif
{
    public class RemoveHtmlCharactersProcessor : TextProcessorBase<string>
    {
        private WebBrowser _webBrowser;
        public RemoveHtmlCharactersProcessor(bool isMultiline)
            : base(isMultiline)
        {
            _webBrowser = new WebBrowser();

        }
        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }
        public override string Title
        {
            get { return "去除无效Html代码"; }
        }
        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }
        protected override string Process(string Htmlstring, string argument)
        {
            if (Htmlstring == null)
                return argument;
            //删除样式
            Htmlstring = System.Text.RegularExpressions.Regex.Replace(Htmlstring, "style=\"[^\"]+\"", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            //删除脚本   
            Htmlstring = System.Text.RegularExpressions.Regex.Replace(Htmlstring, "<script[^>]*?>.*?</script>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
            return Htmlstring;
        }
    }
}
