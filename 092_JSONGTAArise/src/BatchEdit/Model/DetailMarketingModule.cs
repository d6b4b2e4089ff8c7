/*
 * Batch-edit model whose value is the whole product, so its processors can change any part of it
 * to handle the marketing module in the description. SetValue replaces the caller's product with
 * whatever the processor returns.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using System.Collections.Generic;
using JSON.GTA.Arise.BatchEdit.Processor;
using JSON.GTA.Entity;
using JSON.GTA.Arise.BLL;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 详细营销模块
    /// </summary>
    class DetailMarketingModule : SimpleModelBase<AriseProduct>
    {
        public override string Category { get; set; } = "详描";
        OnlineShop _currentShop;
        public DetailMarketingModule(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        public override string Title
        {
            get
            {
                return "描述(营销模块)";
            }
        }

        /// <summary>
        /// Three of the four entries are the same processor type, told apart by ProcessorType. A
        /// processor index refers to this order, so the Remove entry is index 3.
        /// </summary>
        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[] 
            {
                new AddDetailMarketingProcessor(_currentShop,ProcessorType.Front),
                new AddDetailMarketingProcessor(_currentShop,ProcessorType.Behind),

                new ReplaceDetailMarketingProcessor(_currentShop),

                new AddDetailMarketingProcessor(_currentShop,ProcessorType.Remove),
            };
        }

        protected override AriseProduct GetValue(AriseProduct product)
        {
            return product;
        }

        protected override void SetValue(ref AriseProduct product, AriseProduct value)
        {            
            product = value;
        }        
    }
}
