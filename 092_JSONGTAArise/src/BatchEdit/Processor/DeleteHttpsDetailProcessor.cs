/*
 * Strips every img tag whose src value is quoted from a description. It leaves the rest of the
 * markup in place.
 */
using System;
using JSON.GTA.BatchEditBase;
using System.Text.RegularExpressions;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class DeleteHttpsDetailProcessor : TextProcessorBase<string>
    {
        public DeleteHttpsDetailProcessor(bool isMultiline)
            : base(isMultiline)
        {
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
                return "移除描述中的所有图片";
            }
        }
        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }
        protected override string Process(string value, string argument)
        {
            // \1 makes the closing quote match the opening one, so only quoted src values match.
            // Singleline lets a tag span line breaks, and IgnoreCase also catches <IMG.
            Regex regex = new Regex("<img.*?src=([\'\"])(.*?)\\1.*?>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            foreach (Match m in regex.Matches(value))
            {
                // Replace removes every copy of the matched tag text at once. A later match with
                // the same text then finds nothing left, which does no harm.
                value = value.Replace(m.Value, "");
            }
            return value;
        }
    }
}
