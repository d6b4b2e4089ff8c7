using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using HtmlAgilityPack;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Lazada.BatchEdit.Processor
{
    /// <summary>
    /// The text of an HTML description, edited in its text nodes so the tags stay as they are.
    /// </summary>
    internal static class HtmlText
    {
        public static string Edit(string html, Func<HtmlNode[], bool> edit)
        {
            if (string.IsNullOrEmpty(html))
                return html;
            var document = new HtmlDocument();
            document.LoadHtml(html);
            var texts = document.DocumentNode.DescendantsAndSelf().Where(n => n.NodeType == HtmlNodeType.Text && !string.IsNullOrWhiteSpace(n.InnerText)).ToArray();
            return edit(texts) ? document.DocumentNode.OuterHtml : html;
        }

        public static void SetText(HtmlNode node, string text)
        {
            ((HtmlTextNode)node).Text = HttpUtility.HtmlEncode(text);
        }

        public static string GetText(HtmlNode node)
        {
            return HttpUtility.HtmlDecode(node.InnerText);
        }
    }

    /// <summary>Removes the text from the front of the description's first text.</summary>
    internal class FrontRemoveHtmlProcessor : FrontRemoveTextProcessor
    {
        public FrontRemoveHtmlProcessor(bool isMultlLine) : base(isMultlLine)
        {
        }

        protected override string Process(string value, Info argument)
        {
            return HtmlText.Edit(value, texts =>
            {
                string target;
                if (texts.Length == 0 || argument == null || !TryFrontRemoveText(HtmlText.GetText(texts[0]), argument.Text, argument.IgnoreCase, out target))
                    return false;
                HtmlText.SetText(texts[0], target);
                return true;
            });
        }
    }

    /// <summary>Removes the text from the end of the description's last text.</summary>
    internal class BehindRemoveHtmlProcessor : BehindRemoveTextProcessor
    {
        public BehindRemoveHtmlProcessor(bool isMultlLine) : base(isMultlLine)
        {
        }

        protected override string Process(string value, Info argument)
        {
            return HtmlText.Edit(value, texts =>
            {
                if (texts.Length == 0 || argument == null)
                    return false;
                var last = texts[texts.Length - 1];
                var text = HtmlText.GetText(last);
                var target = base.Process(text, argument);
                if (target == text)
                    return false;
                HtmlText.SetText(last, target);
                return true;
            });
        }
    }

    /// <summary>Finds and replaces in the description's texts only, not in its tags.</summary>
    internal class FindAndReplaceHtmlProcessor : FindAndReplaceTextProcessor
    {
        public FindAndReplaceHtmlProcessor(bool isMultlLine) : base(isMultlLine)
        {
        }

        protected override string Process(string value, Info argument)
        {
            return HtmlText.Edit(value, texts =>
            {
                var changed = false;
                foreach (var node in texts)
                {
                    var text = HtmlText.GetText(node);
                    var target = base.Process(text, argument);
                    if (target != text)
                    {
                        HtmlText.SetText(node, target);
                        changed = true;
                    }
                }
                return changed;
            });
        }
    }

    /// <summary>Removes the characters Lazada refuses in product texts (~ ^ &lt; &gt; | and the double quote) from the texts, not the tags.</summary>
    internal class RemoveInvLazadadCharactersProcessor : TextProcessorBase<string>
    {
        private static readonly Regex Invalid = new Regex("[~^<>|\"]+");

        public RemoveInvLazadadCharactersProcessor(bool isMultiline) : base(isMultiline)
        {
        }

        public override string Title
        {
            get { return "移除Lazada不支持的字符"; }
        }

        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }

        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        protected override string Process(string value, string argument)
        {
            return HtmlText.Edit(value, texts =>
            {
                var changed = false;
                foreach (var node in texts.Where(n => Invalid.IsMatch(HtmlText.GetText(n))))
                {
                    HtmlText.SetText(node, Invalid.Replace(HtmlText.GetText(node), string.Empty));
                    changed = true;
                }
                return changed;
            });
        }
    }

    /// <summary>Removes the HTML tags, leaving the plain text.</summary>
    internal class RemoveHtmlCharactersProcessor : TextProcessorBase<string>
    {
        public RemoveHtmlCharactersProcessor(bool isMultiline) : base(isMultiline)
        {
        }

        public override string Title
        {
            get { return "移除HTML标签"; }
        }

        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }

        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        protected override string Process(string value, string argument)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            var document = new HtmlDocument();
            document.LoadHtml(value);
            return HttpUtility.HtmlDecode(document.DocumentNode.InnerText);
        }
    }
}
