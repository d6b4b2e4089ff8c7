/*
 * Batch-edit step that replaces a product's category id with the id of the category the user
 * picked.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class AlterProductCategoryProcessor : BatchEditBase.ProcessorBase<long, AliProductCategory>
    {
        public AlterProductCategoryProcessor(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
        }


        public OnlineShop CurrentShop
        {
            get;
            private set;
        }

        public override string Title
        {
            get { return "修改类目"; }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "AlterProductCategoryProcessor";
            }
        }

        protected override AliProductCategory GetArgumentDefault()
        {
            return null;
        }

        /// <summary>
        /// The incoming id is ignored: a picked category with ID 15 turns every value into 15, and
        /// with no category picked the result is 0.
        /// </summary>
        protected override long Process(long value, AliProductCategory argument)
        {
            if (argument != null)
            {
                return argument.ID;
            }
            return 0;
        }

        /// <summary>
        /// A missing category is reported as an error, which matches the null default argument.
        /// </summary>
        protected override string VerifyArgument(AliProductCategory argument)
        {
            if (argument != null)
            {
                return string.Empty;
            }
            return "不能为空";
        }
    }
}
