/*
 * Batch-edit model for images inside the description. Its value is the WebDetail string of the
 * first Details entry, and each processor receives that whole string and returns a new one. A
 * product with no Details yields null from GetValue, and that null is what the selected processor
 * receives.
 */
using JSON.GTA.Arise.BatchEdit.Processor;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using System.Linq;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    class DetailForImage : SimpleModelBase<string>
    {
        public override string Category { get; set; } = "详描";
        public DetailForImage(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }
        public OnlineShop CurrentShop { get; private set; }

        public override string Title
        {
            get
            {
                return "描述(针对图片)";
            }
        }
                
        /// <summary>
        /// A new array is built on each call. ModelBase.Processors calls this once per instance and
        /// keeps the result. The selected index picks from this order, so reordering the entries
        /// changes which operation an index means.
        /// </summary>
        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[] 
            {
                new FrontAddImageInDetailProcessor(),
                new BehindAddImageInDetailProcessor(),
                new RemoveImageInDetailProcessor(),
                new ReplaceImageInDetailProcessor(),
                new AddImageHttpsDetailProcessor(),
                new DeleteHttpsDetailProcessor(true),
                new RemoveImageInDetailFirst(true),
                new RemoveImageInDetailLast(true),
            };
        }

        public const string AddImageInDetailProcessorDataTemplateKey = "AddImageInDetailProcessor";
        protected override string GetValue(AriseProduct product)
        {
            return product.Details.FirstOrDefault()?.WebDetail;
        }

        /// <summary>
        /// A product with no details makes FirstOrDefault return null, and then nothing is set.
        /// </summary>
        protected override void SetValue(ref AriseProduct product, string value)
        {
            var detail = product.Details.FirstOrDefault();
            if (detail != null)
                detail.WebDetail = value;
        }
    }
}
