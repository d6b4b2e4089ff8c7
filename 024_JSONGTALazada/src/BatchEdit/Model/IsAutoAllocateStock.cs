/*
 * Edits a product's shared-stock flag through AutoAllocateStockStatusProcessor, whose argument
 * carries the chosen status text. Process turns that text into a bool, and SetValue applies it
 * only to multi-site products.
 */
using JSON.GTA.Lazada.Entity;
using System.Security.Cryptography;
using JSON.GTA.PMS;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.BatchEdit.Processor;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class IsAutoAllocateStock : ModelBase<IsAutoAllocateStock.Info, bool>
    {
        public override string Title
        {
            get { return "多店共享库存";}
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]
            {   
                new AutoAllocateStockStatusProcessor()
            };
        }

        protected override Info GetValue(LazadaProduct product)
        {
            return new Info(product.AutoAllocateStock);
        }
        /// <summary>
        /// The flag becomes true only when the StatusArgument1 text equals "共享". A null Info is
        /// returned unchanged.
        /// </summary>
        protected override Info Process(Info value, IProcessor processor, object argument)
        {
            if (value != null)
                value.AutoAllocateStock = (argument as StatusArgument1).Status == "共享";

            return value;
        }
        /// <summary>
        /// Products with IsMultiSite false keep their existing AutoAllocateStock, whatever was
        /// chosen.
        /// </summary>
        protected override void SetValue(ref LazadaProduct product, Info value)
        {
            if (product.IsMultiSite)
                product.AutoAllocateStock = value.AutoAllocateStock;
        }

        public class Info
        {
            public bool AutoAllocateStock { get; set; }

            public Info(bool autoAllocateStock)
            {
                AutoAllocateStock = autoAllocateStock;
            }
        }
    }
}
