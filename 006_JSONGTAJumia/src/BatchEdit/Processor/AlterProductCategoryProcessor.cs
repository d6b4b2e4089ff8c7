/*
 * Defines a processor that sets a product's category to the one chosen in its argument, plus the
 * CategoryInfo value it works with. An argument is valid only when its CategoryId is greater than
 * 0. Process ignores the current value and returns the argument instance itself, or a new
 * CategoryInfo with id 0 when the argument is not valid.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;

namespace JSON.GTA.Jumia.BatchEdit.Processor
{
    /// <summary>
    /// 修改产品类目
    /// </summary>
    internal class AlterProductCategoryProcessor : ProcessorBase<CategoryInfo, CategoryInfo>
    {
        public AlterProductCategoryProcessor(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop { get; private set; }

        public override string Title
        {
            get { return "修改产品分类"; }
        }

        public override string DataTemplateKey
        {
            get { return "AlterProductCategoryProcessor"; }
        }

        protected override CategoryInfo GetArgumentDefault()
        {
            return new CategoryInfo() { CategoryId = 0 };
        }

        protected override CategoryInfo Process(CategoryInfo value, CategoryInfo argument)
        {
            // The same argument object is returned for every product processed, rather than a copy
            // per product.
            if (argument != null && argument.CategoryId > 0)
                return argument;
            return new CategoryInfo() { CategoryId = 0 };
        }

        protected override string VerifyArgument(CategoryInfo argument)
        {
            if (argument != null && argument.CategoryId > 0)
                return string.Empty;
            return "请选择一个类目";
        }
    }

    public class CategoryInfo
    {
        public string CategoryName { get; set; }

        public long CategoryId { get; set; }

        /// <summary>
        /// Shown as the action's display text, with the category name followed by its id in
        /// parentheses.
        /// </summary>
        public override string ToString()
        {
            return string.Format("修改类目为：{0}({1})", CategoryName, CategoryId);
        }
    }
}
