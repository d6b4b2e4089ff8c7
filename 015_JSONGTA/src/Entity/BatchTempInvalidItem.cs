using JSON.GTA.API.Contract;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 失效视图
    /// </summary>
    public class BatchTempInvalidItem
    {
        /// <summary>
        /// 视图名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 站点
        /// </summary>
        public ShopSite ShopSite { get; set; }

        /// <summary>
        /// 店铺类型
        /// </summary>
        public StoreType StoreType { get; set; }
        /// <summary>
        /// 店铺Id
        /// </summary>
        public int ShopId { get; set; }

        /// <summary>
        /// 显示参数
        /// </summary>
        public string DisplayArgumnet { get; set; }

        /// <summary>
        /// 处理程序标题
        /// </summary>
        public string ProcessorTitle { get; set; }


    }
}
