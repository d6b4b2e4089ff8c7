using System.Collections.Generic;
using JSON.GTA.API.Contract;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.DAL
{
    /// <summary>
    /// 产品数据访问对象
    /// </summary>
    public interface IProductDAL
    {
        /// <summary>
        /// 保存产品
        /// </summary>
        /// <param name="product">产品信息</param>
        bool SaveProduct(ShopeeProduct product);

        /// <summary>
        /// 获取所有数据
        /// </summary>
        /// <returns></returns>
        ShopeeProduct[] GetAllProducts();

        /// <summary>
        /// 获取所有数据
        /// </summary>
        /// <returns></returns>
        ShopeeProductSimply[] GetAllProductSimplys(MemberMark[] marks);

        /// <summary>
        /// 获取一条数据
        /// </summary>
        /// <param name="localId">本地ID</param>
        /// <returns>产品信息</returns>
        ShopeeProduct GetOneProduct(int localId, MemberMark[] marks);

        /// <summary>
        /// 更新一条产品信息
        /// </summary>
        /// <param name="product">产品信息</param>
        bool UpdateProduct(ShopeeProduct product);

        /// <summary>
        /// 删除一条/批数据
        /// </summary>
        /// <param name="localId">本地ID</param>
        bool DeleteProduct(params int[] localId);

        /// <summary>
        /// 保存刊登站点推送信息
        /// </summary>
        /// <param name="productId">原始产品编号</param>
        /// <param name="results">刊登结果集</param>
        bool SavePushSiteInfo(long productId, CnscProductPublishedResult[] results);

        /// <summary>
        /// 更新产品是否来自其他渠道的标志
        /// </summary>
        /// <param name="dict">更新键：产品编号，值：标识集合</param>
        bool SetMark(Dictionary<long, IList<MemberMark>> dict);

        /// <summary>
        /// 保存图片信息
        /// </summary>
        /// <param name="proLocalId">产品编号</param>
        /// <param name="results">图片信息</param>
        /// <returns>成功</returns>
        bool SaveProductSourceList(int proLocalId, ShopeeProductSource[] results);
        /// <summary>
        /// 查询详细
        /// </summary>
        /// <param name="proLocalIds">产品编号</param>
        /// <returns></returns>
        List<List<ExtendedDescriptionMode>> QueryDetail(params int[] proLocalIds);
    }
}
