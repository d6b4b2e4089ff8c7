using System.Text.RegularExpressions;
using JSON.GTA.BatchEditBase;
using System.Collections.Generic;
using System.Linq;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Processor
#else
namespace GTA.Collect.BatchEdit.Processor
#endif
{
    public class RemoveInvShopyydCharactersProcessor : TextProcessorBase<string>
    {
        public RemoveInvShopyydCharactersProcessor(bool isMultiline)
            : base(isMultiline)
        {

        }
        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }
        public override string Title
        {
            get { return "去除无效字符"; }
        }
        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }
        protected override string Process(string value, string argument)
        {
            if (value == null)
                return argument;

            Regex imgReg = new Regex(@"<img.*?src=(['""])(.*?)\1.*?>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            Regex chReg = new Regex(@"[一-龥]+", RegexOptions.Multiline | RegexOptions.Singleline);

            MatchCollection imgMatches = imgReg.Matches(value);
            var matchCollection = new List<string>();
            int i = 0;
            foreach (Match img in imgMatches)
            {
                if (string.IsNullOrWhiteSpace(img.Groups[2].Value) == false && matchCollection.Contains(img.Groups[2].Value) == false)
                {
                    value = value.Replace(img.Groups[2].Value, "[@#$%]" + i + "]");
                    matchCollection.Add(img.Groups[2].Value);
                    i++;
                }
            }

            value = chReg.Replace(value, "");
            if (!string.IsNullOrWhiteSpace(value))
            {
                value = value.Replace("…", "...");
                value = value.Replace("，", ",");
                value = value.Replace("。", ".");
                value = value.Replace("、", ".");
                value = value.Replace("’", "'");
                value = value.Replace("–", "-");
                value = value.Replace("：", ":");
                value = value.Replace("　", " ");

                var line = new Regex(@"[^\x00-\xff]");
                value = line.Replace(value, "");



                i = 0;
                foreach (var item in matchCollection)
                {
                    Regex imgSrcReg = new Regex(@"\[@#\$%\]" + i + @"\]");
                    value = imgSrcReg.Replace(value, item);
                    i++;
                }
            }

            return value;
        }
    }
}
