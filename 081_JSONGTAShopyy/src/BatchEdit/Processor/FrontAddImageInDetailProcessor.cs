using System;
using JSON.GTA.BatchEditBase;
using JSON.GTA.CaptureData;
using JSON.GTA.Commands;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.PMS;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Processor
#else
namespace GTA.Collect.BatchEdit.Processor
#endif
{
    class FrontAddImageInDetailProcessor : AddImageInDetailProcessor
    {

        public FrontAddImageInDetailProcessor(OnlineShop currentShop, Func<string> selectOnlineImage)
            : base(currentShop, selectOnlineImage)
        {
        }
        public override string Title
        {
            get { return "前面添加图片"; }
        }
        protected override string _process(string value, string argument)
        {
            return argument + value;
        }
    }
}
