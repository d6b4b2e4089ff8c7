/*
 * Sets the media ID of a product's first video from the argument. When the video list fails the
 * check, it is replaced by a single video entry holding that ID.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class EditMediaIDProcessor : ProcessorBase<ChoiceProductInfo, string>
    {
        public override string DataTemplateKey
        {
            get { return "EditMediaIDProcessor"; }
        }

        public override string Title
        {
            get
            {
                return "修改视频ID";
            }
        }

        protected override string GetArgumentDefault()
        {
            return null;
        }

        protected override ChoiceProductInfo Process(ChoiceProductInfo value, string argument)
        {
            long mediaId;
            // Text that is not blank but does not parse as a long, such as "12a", passes
            // VerifyArgument yet leaves the product unchanged here.
            if (!string.IsNullOrWhiteSpace(argument) && long.TryParse(argument, out mediaId))
            {
                if (value.VideoInfos.IsEmptyAndGreaterThanZero())
                {
                    // Only the first video is changed; any later ones keep their IDs.
                    value.VideoInfos[0].MediaId = mediaId;
                }
                else
                {
                    value.VideoInfos = (new ChoiceProductVideoInfo[] { new ChoiceProductVideoInfo() { MediaId = mediaId } });
                }
            }
            return value;
        }

        protected override string VerifyArgument(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return "请输入内容";
            // An empty string means the argument is accepted.
            return "";
        }
    }
}
