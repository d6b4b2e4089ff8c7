using JSON.GTA.API.Contract;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Entity;
using System.Collections.Generic;

namespace JSON.GTA.Arise.DAL
{
    /// <summary>
    /// 商品的数据库访问接口
    /// </summary>
    public interface IProductDAL
    {
        /// <summary>
        /// 保存产品，在保存产品之前一定要先调用CheckProduct检测产品是否可更新或者保存
        /// </summary>
        bool SaveProduct(AriseProduct product);

        /// <summary>
        /// 根据多个localId读取产品
        /// </summary>
        /// <returns></returns>
        string[] GetOneProduct(int[] localIds);
        /// <summary>
        /// 读取全部产品
        /// </summary>
        /// <returns></returns>
        /// <remarks>可以用来统计，例如各个产品的销量</remarks>
        AriseProduct[] GetAllProducts();

        /// <summary>
        /// 根据筛选的marks返回AriseProductSimply列表。
        /// 为满足性能要求，AriseProductSimply不能包含AriseProduct的复杂属性。
        /// </summary>
        /// <returns></returns>
        AriseProductSimply[] GetAllProductSimplys(MemberMark[] marks);
        /// <summary>
        /// 获取一个产品
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        AriseProduct GetOneProduct(int localId, MemberMark[] marks);
        /// <summary>
        /// 更新产品信息
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        bool UpdateProduct(AriseProduct product);
        /// <summary>
        /// 修改标识（如回收站标识）
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        bool DeleteProduct(params int[] localId);

        /// <summary>
        /// 设置多个产品mark
        /// </summary>
        /// <param name="dict">产品localId</param>
        /// <returns></returns>
        bool SetMark(Dictionary<long, IList<MemberMark>> dict);


        /// <summary>
        /// 设置删除的产品
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        bool SetDeleteProduct(params int[] localId);

        /// <summary>
        /// 在产品发布或者修改时候获取产品用，当用在产品更新的时候，通过此方法检测那些SKU是已经删除的
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        AriseProduct GetProductByOnlineIDForDAL(long productId, MemberMark[] marks);

        /// <summary>
        /// 获取视频列表
        /// </summary>
        /// <returns></returns>
        List<VideoInfo> GetVideoList();

        /// <summary>
        /// 保存产品和营销图片关系
        /// </summary>
        /// <param name="ariseMarketImageInfos"></param>
        void UpdateBatchMarktering(int proLocalId, AriseMarketImageInfo[] ariseMarketImageInfos);
    }
}
