/*
 * Adds a chosen marketing module's HTML to every detail of an Arise product, or removes it from
 * them. The processor type given at construction fixes the mode, the title and the data template
 * key. VerifyArgument copies that type onto the argument before processing, and Process then
 * switches on the argument's type for each detail's WebDetail.
 */
namespace JSON.GTA.Arise.BatchEdit.Processor
{
    using JSON.GTA.API.Contract;
    using JSON.GTA.Arise.BatchEdit.Model;
    using JSON.GTA.Arise.BLL;
    using JSON.GTA.Arise.Entity;
    using JSON.GTA.BatchEditBase;
    using JSON.GTA.BLL;
    using System.Collections.Generic;

    /// <summary>
    /// 向产品详情中增加或移除营销模块.
    /// </summary>
    class AddDetailMarketingProcessor : ProcessorBase<AriseProduct, ArgumentMarketingModule>
    {
        /// <summary>
        /// Set once in the constructor; every later choice between Front, Behind and Remove derives
        /// from it.
        /// </summary>
        private ProcessorType processorType;
        private readonly JSON.GTA.Entity.OnlineShop _currentShop;

        /// <param name="type">当前处理器类型.</param>
        public AddDetailMarketingProcessor(JSON.GTA.Entity.OnlineShop currentShop, ProcessorType type)
        {
            this._currentShop = currentShop;
            processorType = type;
        }

        public override string Title
        {
            get
            {
                if (processorType == ProcessorType.Remove)
                    return "移除指定产品营销模块";
                return DisplayHelper.GetDisplayName(processorType) + "添加产品营销模块";
            }
        }

        protected override string VerifyArgument(ArgumentMarketingModule argument)
        {
            if (argument.MarketingModule == null)
                return "请选择产品营销模块";
            // Verification stamps the processor's own type onto the argument, so Process follows
            // this processor's mode even if the argument was built or loaded with another type.
            argument.ProcessorType = processorType;
            return string.Empty;
        }

        public override string DataTemplateKey
        {
            get
            {
                if (processorType == ProcessorType.Remove)
                    return "ReMoveProductDetailMarketingModuleProcessor";
                return "ProductDetailMarketingModuleProcessor";
            }
        }

        protected override ArgumentMarketingModule GetArgumentDefault()
        {
            return new ArgumentMarketingModule() { ProcessorType = processorType };
        }

        protected override AriseProduct Process(AriseProduct value, ArgumentMarketingModule argument)
        {
            // One business-logic instance serves all details of this product.
            var bll = MarketingModuleBLL.CreateInstances(_currentShop);
            if (value.Details.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in value.Details)
                {
                    switch (argument.ProcessorType)
                    {
                        case ProcessorType.Front:
                            // Front places the freshly generated module HTML before the existing
                            // detail HTML; Behind appends the same HTML after it.
                            item.WebDetail = bll.CreateModuleHtmlNew(argument.MarketingModule, false,false) + item.WebDetail;
                            break;
                        case ProcessorType.Behind:
                            item.WebDetail = item.WebDetail + bll.CreateModuleHtmlNew(argument.MarketingModule, false,false);
                            break;
                        case ProcessorType.Remove:
                            // Removal keeps only the second element of the returned tuple, the
                            // rewritten detail HTML, and passes the product id along with the
                            // module.
                            item.WebDetail = MarketingModuleBLL.CreateInstances(_currentShop).ReplaceRemoveModule4(value.ProductId, item.WebDetail, argument.MarketingModule, null, false).Item2;
                            break;
                        default:
                            break;
                    }
                }
            }
            return value;
        }
    }
}
