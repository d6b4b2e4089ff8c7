using System;
using System.Text.RegularExpressions;
using JSON.GTA.BatchEditBase;
using JSON.GTA.CaptureData;
using JSON.GTA.Entity;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Processor
#else
namespace GTA.Collect.BatchEdit.Processor
#endif
{
    class DeleteHttpsDetailProcessor : TextProcessorBase<string>
    {
        public DeleteHttpsDetailProcessor(bool isMultiline)
            : base(isMultiline)
        {

        }
        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }
        public override string Title
        {
            get { return "移除描述中的所有图片"; }
        }
        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }
        protected override string Process(string value, string argument)

        {

            Regex imgReg = new Regex(@"<img.*?src=(['""])(.*?)\1.*?>", RegexOptions.IgnoreCase | RegexOptions.Singleline);


            MatchCollection imgMatches = imgReg.Matches(value);



            foreach (Match img in imgMatches)
            {

                value = value.Replace(img.Value, "");

            }

            return value;

        }



    }

}
