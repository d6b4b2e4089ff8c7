/*
 * Sets the address of a product's first video from the argument. When the video list fails the
 * IsEmptyAndGreaterThanZero check, it is replaced by one video entry holding that address.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class EditMediaProcessor : ProcessorBase<ChoiceProductInfo, string>
    {
        private OnlineShop CurrentShop;

        public EditMediaProcessor(OnlineShop shop)
        {
            CurrentShop = shop;
        }

        public override string DataTemplateKey
        {
            get { return "EditMediaProcessor"; }
        }

        public override string Title
        {
            get
            {
                return "修改视频地址";
            }
        }

        protected override string GetArgumentDefault()
        {
            return null;
        }

        protected override ChoiceProductInfo Process(ChoiceProductInfo value, string argument)
        {
            // A blank argument leaves the product unchanged; VerifyArgument already rejects it
            // with a message asking for input.
            if (!string.IsNullOrWhiteSpace(argument))
            {
                if (value.VideoInfos.IsEmptyAndGreaterThanZero())
                {
                    // Only the first video gets the new address. Its other fields, and any later
                    // videos, are kept.
                    value.VideoInfos[0].VideoUrl = argument;
                }
                else value.VideoInfos = (new ChoiceProductVideoInfo[] { new ChoiceProductVideoInfo { VideoUrl = argument } });
            }
            return value;
        }

        protected override string VerifyArgument(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return "请输入内容";
            return "";
        }
    }
}
