using JSON.GTA.BatchEditBase;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace JSON.GTA.Shopify.BatchEdit.Processor
{
    /// <summary>
    /// 去除多余的Html代码
    /// </summary>
    public class RemoveHtmlCharactersProcessor : TextProcessorBase<string>
    {
        /// <summary>
        ///     初始化一个文本处理器实例。
        /// </summary>
        /// <param name="isMultiline"> 是否是多行文本。 </param>
        public RemoveHtmlCharactersProcessor(bool isMultiline)
            : base(isMultiline)
        {
            // The browser control is created with every instance, even though Process never reads
            // it.
            _webBrowser = new WebBrowser();
        }

        /// <summary>
        ///     获取处理文本的编辑控件的数据模板键值。
        /// </summary>
        public override string DataTemplateKey { get { return "NullDataTemplate"; } }

        /// <summary>
        ///     获取处理文本的显示名称。
        /// </summary>
        public override string Title { get { return "去除无效Html代码"; } }
        WebBrowser _webBrowser;
        /// <summary>
        ///     获取参数的默认值。
        /// </summary>
        /// <returns> 参数的默认值。 </returns>
        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        /// <summary>
        ///     获取完成对于的文本处理逻辑。
        /// </summary>
        /// <param name="value"> 操作前的值。 </param>
        /// <param name="argument"> 记录有对文本做处理需要的信息。 </param>
        /// <returns> 操作后的值。 </returns>
        protected override string Process(string value, string argument)
        {
            // A null description is replaced by the argument, whose default is the empty string.
            if (value is null)
            {
                return argument;
            }

            // Removes every double-quoted style attribute whose value is non-empty; an empty
            // style="" is left in place.
            value = Regex.Replace(value, "style=\"[^\"]+\"","",RegexOptions.IgnoreCase);
            // RegexOptions.Singleline lets the dot match a newline, so script blocks spanning
            // several lines are removed as well.
            value = Regex.Replace(value, @"<script[^>]*?>.*?</script>", "",RegexOptions.IgnoreCase | RegexOptions.Singleline);

            return value;
        }
    }
}
