using System.Collections.Generic;
using System.Collections.ObjectModel;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 商品操作命令
    /// </summary>
    public interface IProductAPI : IMustHaveShopInfo
    {
        /// <summary>
        /// 添加商品分组下一级
        /// </summary>
        /// <param name="name"></param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        bool AddProductChildGroup(string name, long groupId);

        /// <summary>
        /// 修改商品的一些特性
        /// </summary>
        /// <param name="product"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        bool EditProductAttr(AliProduct product, Field field);

        /// <summary>
        /// 修改商品的某一些字段(非字典或非校验型的字段)
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldvalue"></param>
        /// <returns></returns>
        bool EditSimpleProductFiled(long productId, string fieldName, string fieldvalue);

        /// <summary>
        /// 关联尺码模板
        /// </summary>
        /// <param name="productID"></param>
        /// <param name="sizeCharID"></param>
        /// <returns></returns>
        bool EditSizeChartId(long productID, long sizeCharID);

        /// <summary>
        /// 编辑商品库存
        /// </summary>
        /// <param name="productId">产品配对ID</param>
        /// <param name="skuOptions">SKU库存</param>
        /// <returns></returns>
        bool EditSKUStocks(long productId, AliProductSkuOption[] skuOptions);

        /// <summary>
        /// 编辑商品价格
        /// </summary>
        /// <param name="productId">产品Id</param>
        /// <param name="skuOptions">SKU价格</param>
        /// <returns></returns>
        bool EditSKUPrices(long productId, AliProductSkuOption skuOptions);

        /// <summary>
        /// 编辑商品多语
        /// </summary>
        /// <param name="deTailLocale"></param>
        /// <param name="subject"></param>
        /// <param name="locale"></param>
        /// <param name="productId"></param>
        bool EditMultilingual(DeTailLocale deTailLocale, CommonModel subject, Locale locale, long? productId);

        /// <summary>
        /// 延期商品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        bool EnlargeProdcutRenewExpire(long? productId);


        /// <summary>
        /// 图片、文本违禁词检查
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="title"></param>
        /// <param name="productProperties"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        ProhibitedInfo[] FindAeProductProhibitedWords(long categoryId, string title, string[] productProperties, string detail);
        /// <summary>
        /// 获取商品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        AliProduct GetProduct(long productId);
        /// <summary>
        /// 获取商品库存
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        AliProduct GetProductCKG(long productId, bool isRefresh = false);

        /// <summary>
        /// 查询商品分组信息
        /// </summary>
        /// <returns></returns>
        AliProductGroup[] GetProductGroupList();

        /// <summary>
        /// 根据类目ID查询尺码模板
        /// </summary>
        /// <param name="categoryId"></param>
        ProductSizeChart[] GetSizeChartInfoByCategoryId(long categoryId);

        /// <summary>
        /// 下架商品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        bool OfflineAeProduct(long productId);

        /// <summary>
        /// 上架商品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        bool OnlineAeProduct(long productId);

        /// <summary>
        /// 设置分组
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="groupIds"></param>
        long[] SetProductGroupIds(long productId, System.Collections.ObjectModel.ReadOnlyCollection<long> groupIds);

        /// <summary>
        /// 获取平台商品列表
        /// </summary>
        /// <param name="currentPage">当前页（默认1）</param>
        /// <param name="total">返回总条数</param>
        /// <param name="pageSize">页大小(默认20)</param>
        /// <param name="onlineState">商品状态</param>
        /// <param name="productIds">商品ID集合</param>
        /// <param name="groupId">商品分组Id</param>
        /// <param name="subject">产品名称</param>
        /// <returns>返回平台商品数据集</returns>
        AliProduct[] GetProducts(
            int currentPage,
            out int total,
            int pageSize,
            ProductOnlineState? onlineState,
            long[] productIds = null,
            long? groupId = null,
            string subject = null,
            ObservableCollection<FailureDetailsEntity> detailsEntities = null);

        /// <summary>
        /// 获取草稿商品信息
        /// </summary>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="productIds"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        AliProduct[] GetDraftProductList(
            int currentPage,
            int pageSize,
            out int total,
            long[] productIds = null);

        /// <summary>
        /// 获取草稿商品详情信息
        /// </summary>
        /// <param name="productId">商品id</param>
        /// <returns></returns>
        AliProduct GetDraftProductDetail(long productId);
        #region 增加Add\Edit\Publish操作命令

        /// <summary>
        /// 发布商品（通用发布）
        /// </summary>
        /// <param name="product"></param>
        /// <param name="isMultilin">是否多语言</param>
        bool PublishNew(AliProduct product, bool isMultilin = false);
        #endregion

        #region 为发布Ugc商品视频提供相关API
        /// <summary>
        /// 获取商品详情
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        AliProduct GetProductInfo(long productId, bool isnoquery = false);

        /// <summary>
        /// 视频上传URL获取
        /// </summary>
        /// <param name="videoUrl">视频本地地址</param>
        /// <param name="productId">商品ID</param>
        /// <returns>视频URL 需自行下载</returns>
        string UgcProductVideoUpload(string videoUrl, long? productId);

        /// <summary>
        /// 视频绑定到商品
        /// </summary>
        /// <param name="videoUrl"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        bool UgcProductVideoUpload(byte[] videoUrl, string productId);
        #endregion

        /// <summary>
        /// 有争议的商品列表
        /// </summary>
        /// <returns></returns>
        List<DRSProduct> Querydsrddisputeproductlist(int page_size, int current_page);

        /// <summary>
        /// 查询商品状态
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        string Findaeproductstatusbyid(long productId);
    }
}
