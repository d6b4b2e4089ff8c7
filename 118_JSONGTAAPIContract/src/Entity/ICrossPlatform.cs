using System;

using JSON.GTA.API.Contract;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 产品信息
    /// </summary>
    public interface ICrossPlatform
    {
        /// <summary>
        /// 产品标题
        /// </summary>
        string Subject { get; set; }
        /// <summary>
        /// 主图产品图片
        /// </summary>
        string Image { get; }
        /// <summary>
        /// 产品最新更新日期
        /// </summary>
        DateTime UpdateTime { get; set; }
        /// <summary>
        /// 店铺名称,为了方便跨平台复制平台商品
        /// </summary>
        ShopType ShopType { get; }
        /// <summary>
        /// 原始类
        /// </summary>
        object Source { get; set; }
        /// <summary>
        /// 跨平台时记录其来源店铺类型
        /// </summary>
        ShopType? FromShopType { get; set; }
        /// <summary>
        /// 产品报错信息
        /// </summary>
        string ErrorMessage { get; set; }
        /// <summary>
        /// 产品平台Id
        /// </summary>
        /// <returns></returns>
        string GetProductOnlineId();
    }
}
