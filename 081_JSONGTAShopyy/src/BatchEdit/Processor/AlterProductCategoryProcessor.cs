using JSON.GTA.BatchEditBase;
using JSON.GTA.CaptureData;
using JSON.GTA.Entity;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Processor
#else
namespace GTA.Collect.BatchEdit.Processor
#endif
{
    class AlterProductCategoryProcessor : ProcessorBase<long, long>
    {
        public AlterProductCategoryProcessor(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 标题
        /// </summary>
        public override string Title
        {
            get { return "修改产品分类"; }
        }

        /// <summary>
        /// DataTemplateKey
        /// </summary>
        public override string DataTemplateKey
        {
            get { return "AlterProductCategoryProcessor"; }
        }
        protected override long GetArgumentDefault()
        {
            return 0;
        }
        protected override long Process(long value, long argument)
        {
            if (argument > 0)
                return argument;
            else
                return 0;
        }
        protected override string VerifyArgument(long argument)
        {
            if (argument > 0)
                return string.Empty;
            else
                return "请选择一个类目";
        }
    }
}
