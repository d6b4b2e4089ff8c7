using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Product;

namespace MS.Miravia.SDK.Interface
{
    /// <summary>
    /// MiraviaSdk 商品创建相关的接口
    /// 这部分请参考 https://open.miravia.es/doc?docId=110429
    /// </summary>
    public interface IMiraviaProductCreate
    {

        /// <summary>
        /// 发布商品
        /// 可以一次发布一个商品，也可以一次发布多个商品，一次最多发布50个商品
        /// </summary>
        /// <param name="productPostInfo">发布商品时提交的model</param>
        /// <returns></returns>
        MiraviaResponse<MiraviaProductIdInfo> CreateOnlineProduct(MiraviaProductPostInfo productPostInfo);

    }
}
