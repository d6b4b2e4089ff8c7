/*
 * Describes the detail-description text for batch editing, which is the WebDetail of a product's
 * first Details entry. It supplies its own processor list in place of the TextModelBase defaults.
 * ModelBase.Process passes the value from GetValue through the selected processor and hands the
 * result to SetValue.
 */
using JSON.GTA.Arise.BatchEdit.Processor;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using System.Linq;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 描述。
    /// </summary>
    class DescriptionModel : TextModelBase
    {
        public override string Category { get; set; } = "详描";
        public DescriptionModel() { }

        public override string Title
        {
            get { return "详情描述"; }
        }

        public override bool IsMultiline
        {
            get
            {
                return true;
            }
        }
        protected override string GetValue(AriseProduct product)
        {
            return product.Details.FirstOrDefault()?.WebDetail;
        }

        protected override void SetValue(ref AriseProduct product, string value)
        {
            // The new text is written only when IsEmptyAndGreaterThanZero returns true for
            // Details; otherwise the product keeps its old description.
            if (product.Details.IsEmptyAndGreaterThanZero())
            {
                product.Details.FirstOrDefault().WebDetail = value;
            }
        }

        IProcessor[] processors;
        /// <summary>
        /// The array is built once and kept in processors, so later calls return the same
        /// instances, and ModelBase.Processors also keeps the first result it gets.
        /// </summary>
        protected override IProcessor[] GenProcessors()
        {
            if (processors == null)
            {
                processors = new IProcessor[] 
                {
                    new FrontAddTextProcessor(true),
                    new FrontRemoveHtmlProcessor(true),
                    new BehindAddTextProcessor(true),
                    new BehindRemoveHtmlProcessor(true),
                    new FindAndReplaceHtmlProcessor(true),
                    new ReplaceAllTextProcessor(true),

                    new RemoveInvAriseCharactersProcessor(false),
                    new RemoveHtmlCharactersProcessor(false),
                };
            }
            return processors;
        }
    }
}
