/*
 * Sets every product's category id to the one chosen in the editor. The input value is never read:
 * a positive argument replaces it, and anything else yields 0. The default argument of 0 fails
 * VerifyArgument, so the user must pick a category before the edit can pass validation.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    /// <summary>
    /// 修改产品分类
    /// </summary>
    class AlterProductCategoryProcessor : ProcessorBase<long, long>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentShop">当前店铺配置</param>
        public AlterProductCategoryProcessor(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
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
        /// 编辑框的DataTemplateKey
        /// </summary>
        public override string DataTemplateKey
        {
            get
            {
                return "AlterProductCategoryProcessor";
            }
        }

        /// <summary>
        /// 返回默认参数
        /// </summary>
        /// <returns>默认参数</returns>
        protected override long GetArgumentDefault()
        {
            // Zero stands for "no category chosen". VerifyArgument rejects it, so this default
            // never passes validation as it is.
            return 0L;
        }

        /// <summary>
        /// 执行替换
        /// </summary>
        /// <param name="value">输入</param>
        /// <param name="argument">参数</param>
        /// <returns>返回</returns>
        protected override long Process(long value, long argument)
        {
            // A positive id such as 1234 replaces the input outright. A zero or negative argument
            // gives 0 rather than keeping the old category, unlike EditShipToDaysProcessor, which
            // keeps the input.
            if (argument > 0L)
            {
                return argument;
            }
            return 0L;
        }

        /// <summary>
        /// 验证参数
        /// </summary>
        /// <param name="argument">参数</param>
        /// <returns>错误信息</returns>
        protected override string VerifyArgument(long argument)
        {
            // Only strictly positive ids are accepted; 0 and negative values return the prompt to
            // choose a category.
            if (argument > 0)
            {
                return string.Empty;
            }
            else
            {
                return "请选择一个类目";
            }
        }
    }
}
