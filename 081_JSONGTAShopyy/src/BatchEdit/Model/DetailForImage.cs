using System;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.BatchEdit.Processor;
using JSON.GTA.Shopyy.BatchEdit.Model;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Model
#else
namespace GTA.Collect.BatchEdit.Model
#endif
{
    class DetailForImage : Detail
    {
        public const string AddImageInDetailProcessorDataTemplateKey = "AddImageInDetailProcessor";
        public Func<string> selectOnlineImage;
        public DetailForImage(OnlineShop currentShop) : base(currentShop)
        {
            CurrentShop = currentShop;
            selectOnlineImage = getNull;
        }
        public string getNull()
        {
            return null;
        }
        public OnlineShop CurrentShop { get; private set; }
        public override string Title
        {
            get { return "描述(图片)"; }
        }
        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]{
                new FrontAddImageInDetailProcessor(CurrentShop,selectOnlineImage),//详情前添加图片
                new BehindAddImageInDetailProcessor(CurrentShop,selectOnlineImage),//详情尾部添加图片
                new RemoveImageInDetailProcessor(),//移除指定图片
                new ReplaceImageInDetailProcessor(CurrentShop,selectOnlineImage),//替换指定图片
                new Processor.DeleteHttpsDetailProcessor(false), //删除超链接
            };
        }
    }
}
