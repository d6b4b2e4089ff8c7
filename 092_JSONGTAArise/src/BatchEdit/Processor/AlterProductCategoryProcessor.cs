/*
 * Replaces a product's category id with the chosen one. Verification rejects any argument that is
 * not positive, so Process, which returns the argument when positive and 0 otherwise, normally
 * returns the chosen id.
 */
namespace JSON.GTA.Arise.BatchEdit.Processor
{
    using JSON.GTA.BatchEditBase;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity;

    /// <summary>
    /// 修改类目.
    /// </summary>
    class AlterProductCategoryProcessor : ProcessorBase<long, long>
    {
        public AlterProductCategoryProcessor(JSON.GTA.Entity.OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
        }

        /// <summary>
        /// Gets the CurrentShop.
        /// </summary>
        public JSON.GTA.Entity.OnlineShop CurrentShop { get; private set; }

        public override string Title
        {
            get
            {
                return "修改产品分类";
            }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "AlterProductCategoryProcessor";
            }
        }

        protected override long GetArgumentDefault()
        {
            return 0;
        }

        protected override long Process(long value, long argument)
        {
            // The current value is ignored; for example, a value of 15 and an argument of 42 yield
            // 42, and an argument of 0 yields 0.
            if (argument > 0)
                return argument;
            return 0;
        }

        protected override string VerifyArgument(long argument)
        {
            // The default argument of 0 fails this check, so a category must be chosen before the
            // processor runs.
            if (argument > 0)
                return string.Empty;
            return "请选择一个类目";
        }
    }
}
