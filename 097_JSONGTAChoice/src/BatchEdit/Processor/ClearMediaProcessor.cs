using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    /// <summary>
    /// Replaces all video data on a product, or with isMultiline clears only the cover image address
    /// of each video. The same processor serves both titles, chosen by isMultiline.
    /// </summary>
    class ClearMediaProcessor : ProcessorBase<ChoiceProductInfo, string>
    {
        bool isMultiline;

        public ClearMediaProcessor(bool isMultiline)
        {
            this.isMultiline = isMultiline;
        }

        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }

        public override string Title
        {
            get
            {
                if (isMultiline) return "清空视频封面图地址";
                return "清空视频";
            }
        }

        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        protected override ChoiceProductInfo Process(ChoiceProductInfo value, string argument)
        {
            if (isMultiline)
            {
                if (value.VideoInfos.IsEmptyAndGreaterThanZero())
                    foreach (var video in value.VideoInfos) video.PosterUrl = null;
                return value;
            }
            // This leaves one blank video entry rather than an empty array, so code reading
            // VideoInfos[0] still finds an element.
            value.VideoInfos = new ChoiceProductVideoInfo[] { new ChoiceProductVideoInfo() };
            return value;
        }
    }
}
