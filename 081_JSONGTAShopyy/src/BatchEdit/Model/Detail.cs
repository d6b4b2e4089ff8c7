using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.BatchEdit.Model;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Model
#else
namespace GTA.Collect.BatchEdit.Model
#endif
{
    class Detail : TextModelBase
    {
        private OnlineShop _currentShop;
        private IProcessor[] processors;
        public Detail(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }
        public override string Title
        {
            get { return "描述"; }
        }
        public override bool IsMultiline
        {
            get { return true; }
        }

        protected override string GetValue(Entity.ShopyyProduct product)
        {
            return product.Detail;
        }

        protected override void SetValue(ref Entity.ShopyyProduct product, string value)
        {
            product.Detail = value;
        }
        protected override IProcessor[] GenProcessors()
        {
            if (processors == null)
            {
                processors = new IProcessor[]
                {
                    new FrontAddTextProcessor(true), //详情前添加文本
                    new Processor.FrontRemoveHtmlProcessor(true), //详情前查找并移除文本
                    new BehindAddTextProcessor(true), //详情尾部添加文本
                    new Processor.BehindRemoveHtmlProcessor(true), //详情尾部查找并移除文本
                    new Processor.FindAndReplaceHtmlProcessor(true), //详情查找并替换文本
                    new ReplaceAllTextProcessor(true), //替换全部文本
                    new Processor.RemoveInvShopyydCharactersProcessor(false), //删除中文等无效字符
                    new Processor.RemoveHtmlCharactersProcessor(false), //移除无效的Html代码
              };
            }
            return processors;
        }
    }
}
