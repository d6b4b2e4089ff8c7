using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    /// <summary>
    /// 修改产品物流信息
    /// </summary>
    class AlterProductLogisticsProcessor : ProcessorBase<IEnumerable<ShopeeLogistics>, ProductLogisticssArgument>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentShop">当前店铺配置</param>
        public AlterProductLogisticsProcessor(OnlineShop currentShop)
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
            get { return "修改产品物流信息"; }
        }

        /// <summary>
        /// 编辑框的DataTemplateKey
        /// </summary>
        public override string DataTemplateKey
        {
            get { return "AlterProductLogisticsProcessor"; }
        }

        /// <summary>
        /// 获取默认参数的方法
        /// </summary>
        /// <returns>默认参数</returns>
        protected override ProductLogisticssArgument GetArgumentDefault()
        {
            // An empty array, not null, so ToString and serialization work before any channel is
            // chosen.
            return new ProductLogisticssArgument(new ShopeeLogistics[0]);
        }

        /// <summary>
        /// 根据参数处理输入
        /// </summary>
        /// <param name="value">输入</param>
        /// <param name="argument">参数</param>
        /// <returns>输出</returns>
        protected override IEnumerable<ShopeeLogistics> Process(IEnumerable<ShopeeLogistics> value, ProductLogisticssArgument argument)
        {
            // Replaces the product's channels with the whole argument list; null or empty input
            // gives an empty list.
            if (argument != null && (argument.ShopeeLogisticss?.Any() == true))
            {
                return argument.ShopeeLogisticss;
            }
            return new ShopeeLogistics[0];
        }

        /// <summary>
        /// 验证参数
        /// </summary>
        /// <param name="argument">参数</param>
        /// <returns>错误信息，如果没有错误则返回null或空字符串</returns>
        protected override string VerifyArgument(ProductLogisticssArgument argument)
        {
            // Checks that at least one entry in the list has IsEnabled set.
            if (argument != null && (argument.ShopeeLogisticss?.Any(l => l != null && l.IsEnabled) == true))
            {
                return string.Empty;
            }
            return "请至少启用一个物流方式！";
        }
    }
}
