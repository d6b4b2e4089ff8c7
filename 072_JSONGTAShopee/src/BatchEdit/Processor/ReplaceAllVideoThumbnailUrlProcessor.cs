/*
 * Text processor that sets every value to one thumbnail URL. The URL is either typed in or picked
 * through the SelectVideo command, which opens the video manager in a dialog. The input value is
 * ignored, and any argument passes verification.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    public class ReplaceAllVideoThumbnailUrlProcessor : TextProcessorByString
    {
        /// <summary>
        /// The multiline flag is passed straight to TextProcessorByString.
        /// </summary>
        public ReplaceAllVideoThumbnailUrlProcessor(bool isMultiline)
            : base(isMultiline)
        { 
            this.SelectVideo = new RelayCommand<string>(this.SelectVideoExected);
        }

        public override string Title
        {
            get { return "全部替换封面图"; }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "ReplaceAllVideoThumbnailUrlProcessor";
            }
        }

        protected override string Process(string value, string arguemnt)
        {
            // Every input is replaced by the argument, including an empty or null one.
            return arguemnt;
        }

        protected override string VerifyArgument(string argument)
        {
            // No check is made, so an empty argument is accepted and applied.
            return string.Empty;
        }

        /// <summary>
        /// 选择视频
        /// </summary>
        public RelayCommand<string> SelectVideo { get; private set; }

        /// <summary>
        /// 选择视频执行
        /// </summary>
        /// <param name="type"></param>
        private void SelectVideoExected(string type)
        {
            // The dialog opens only while the argument is blank. Once a URL is set, the command
            // does nothing until the argument is cleared.
            if (string.IsNullOrWhiteSpace(this.Argument))
            {
                CommonWindow window = new CommonWindow();
                VideoManage v = new VideoManage(AppContext.CurrentShop, true);
                window.Content = v;
                // ShowDialog returns a nullable bool, so only an explicit confirm counts. Cancel
                // or close sets the argument to null.
                if (window.ShowDialog() == true)
                {
                    this.Argument = v.videos.ThumbnailUrl;
                }
                else
                {
                    this.Argument = null;
                }
            }
        }
    }
}
