using System;
using System.Collections.Generic;
using System.Data;
using JSON.GTA.Ali.Entity;
using System.Collections.ObjectModel;
using JSON.GTA.MelroDex;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Product store scoped by CurrentShop. Products are addressed by an int local ID or a long
    /// product ID, depending on the member. SetMark and GetVideoList still take a shop explicitly.
    /// </summary>
    public interface IProductDAL : IBaseDAL
    {
        #region Save Methods

        /// <summary>
	    /// 添加产品
	    /// </summary>
	    bool Save(AliProduct product);

        /// <summary>
        /// Returns the gross weight for a product ID as a double.
        /// </summary>
        double GetGrossWeight(Int64 productId);

        /// <summary>
        /// 是否存在产品
        /// </summary>
        Boolean Exist(Int32 localId);

        /// <summary>
        /// 获取产品集合
        /// </summary>
        List<AliProduct> GetProductList(Boolean isSummary, Int32[] localIds, Int64? productId, MemberMark[] marks);

        /// <summary>
        /// 根据商品的小红旗过效果获取列表
        /// </summary>
        /// <param name="marks">标记</param>
        /// <returns>产品集合</returns>
        List<AliProductItem> GetProductList(MemberMark[] marks);

        /// <summary>
        /// Returns the properties for each local ID given, as a dictionary keyed by local ID.
        /// </summary>
        Dictionary<Int32, ReadOnlyCollection<AliProductProperty>> GetSysProperties(params Int32[] localIDs);
        /// <summary>
        /// Two members with near-identical names; check which one the caller needs.
        /// </summary>
        void UpdateSysProperties(Int32 localID, ReadOnlyCollection<AliProductProperty> propertyList);
        void UpdateSysPropertiess(Int32 localID, ReadOnlyCollection<AliProductProperty> propertyList);
        /// <summary>
        /// Takes the whole product, not only its images.
        /// </summary>
        void UpdateMarketingImage(Int32 localID, AliProduct propertyList);

        /// <summary>
        /// Overload that takes the marketing entries directly and returns a bool.
        /// </summary>
        bool UpdateMarketingImage(Int32 localID, CommonModel[] marketings);

        /// <summary>
        /// Category and property are written together in one call.
        /// </summary>
        void UpdateCategoryAndProperty(AliProduct product);

        /// <summary>
        /// 更新品牌
        /// </summary>
        void UpdateBrandName(AliProduct product);
        #endregion

        #region Delet Methods
        /// <summary>
        /// The shiftDelete flag chooses between the two kinds of delete.
        /// </summary>
        Boolean DeleteProductList(Int32[] aliProductIDList,Boolean shiftDelete);

        /// <summary>
        /// 设置产品上下架状态
        /// </summary>
        /// <param name="aliProduct">产品</param>
        /// <returns>设置结果</returns>
        bool SetProductForOnlineOrOffline(AliProductItem aliProduct);

        /// <summary>
        /// 批量设置本地产品库获取线上产品库的上下架状态
        /// </summary>
        /// <param name="productIds">产品ID数组</param>
        /// <param name="onlineStatus">上下架状态</param>
        void SetProductForOnlineStatus(Int64[] productIds, ProductOnlineState onlineStatus);

        /// <summary>
        /// Custom property names used across the given local IDs.
        /// </summary>
        List<String> GetCustomPropertyNameListByLocalIds(Int32[] localIds);

        /// <summary>
        /// Category IDs used by the given products. The parameterless overload spans all products.
        /// </summary>
        List<Int64> GetUsedCategoryList(Int32[] localIds);
        List<Int64> GetUsedCategoryList();

        /// <summary>
        /// Details used by the given local IDs.
        /// </summary>
        List<String> GetUsedDetailList(Int32[] localIds);

        /// <summary>
	    /// 保存产品参考信息
	    /// </summary>
        void SaveProductRefrence(Int64 productId, Int32 proLocalId, AliProductSource[] sources, AliProductRefrence productRefrence);

        /// <summary>
        /// Stores title diagnosis by product ID.
        /// </summary>
        void UpdateTitleDiagnosis(Int64 productId, DiagnosisTitle diagnosisTitle);

        /// <summary>
        /// 根据产品ID获取产品参考信息
        /// </summary>
        AliProductRefrence GetProductRefrenceByProductId(Int64 productID);

        /// <summary>
        /// 通过产品Id获取产品的参考信息
        /// </summary>
        AliProductSource[] GetProdcutSourceByProductId(Int64 productId);

        /// <summary>
        /// 保存产品参考信息
        /// </summary>
        bool SaveProductRefrence(Int64 productId, AliProductRefrence productRefrence);

        /// <summary>
        /// 获取特定类目ID下所有产品的批量数据
        /// </summary>
        /// <param name="id">类目ID</param>
        /// <param name="fields">字段--形如：
        /// List[Field]：item:{
        ///                      field:字段名
        ///                      dataType:Int类型    String类型 Double类型 Date类型
        ///                  }
        /// </param>
        DataTable GetDataForFiled(Int32 id, Field[] fields);

        /// <summary>
        /// 获取最大本地自定义ID
        /// </summary>
        /// <returns>最大本地自定义ID</returns>
        int GetMaxProductLocalId();

        /// <summary>
        /// 获取Product的最大最小市场价格
        /// </summary>
        void GetProductSkuPrice(AliProduct product, Field field);

        /// <summary>
        /// 更新产品每天的信息
        /// </summary>
        /// <param name="product">产品</param>
        /// <param name="model">信息</param>
        bool SaveProductBusinessInfo(AliProductItem product, AliProEverydayBusinessInfo[] model);

        /// <summary>
        /// Saves the diagnosis held on the product item.
        /// </summary>
        void SaveProductDiagnosis(AliProductItem product);

#endregion
        #region 为卖点参考及详细描述更新数据

        /// <summary>
        /// 设置产品订单市场对应的旗标
        /// </summary>
        /// <param name="currentShop">当前登录账户</param>
        /// <param name="dict">产品ID对应标示的字典</param>
        Boolean SetMark(OnlineShop currentShop, Dictionary<Int64, IList<MemberMark>> dict);

        /// <summary>
        /// 保存国别运费信息
        /// </summary>
        /// <param name="productLocalId">产品LocalID 未保存的则为-1</param>
        /// <param name="type">运费类型</param>
        /// <param name="datas">运费数据</param>
        bool SaveNationalQuoteConfiguration(int productLocalId, NationalQuoteConfiguration datas,NationalQuoteType type);

        #region 为产品批量上传提供数据

        /// <summary>
        /// 保存Product的sourceKey
        /// </summary>
        /// <param name="sources">产品来源列表</param>
        void SaveProductSourceList(Int64 productId,Int32 localId, AliProductSource[] sources);

        /// <summary>
        /// 保存产品的描述
        /// </summary>
        /// <param name="localID">产品的本地ID</param>
        /// <param name="locale">属于哪个类型的描述</param>
        /// <param name="subject">描述</param>
        bool SaveProductSubject(int localID, Locale locale, String subject);

        /// <summary>
        /// 根据localID获取description
        /// </summary>
        /// <param name="localIds">产品的localID</param>
        List<ReadOnlyCollection<DeTailLocale>> SelecDeTailLocaleNew(Int32[] localIds);

        /// <summary>
        /// 查询所有的国别运费信息
        /// </summary>
        /// <param name="localIds">产品的集合ID</param>
        /// <returns>运费信息</returns>
        Dictionary<Int32, NationalQuoteConfiguration> SelectNationalQuotes(Int32[] localIds);

        /// <summary>
        /// 根据标记获取产品列表
        /// </summary>
        List<AliProductItem> SelectLoadStateProduct(MemberMark[] marks);

        #endregion
        #endregion

        #region 添加外链图片日志
        /// <summary>
        /// 保存一条外链图片操作日志
        /// </summary>
       bool SaveImgRecord(string sourceKey, string smtUrl);
       /// <summary>
       /// 获取一条外链图片操作日志
       /// </summary>
       string QureyImgRecord(string key);
       #endregion

        /// <summary>
        /// 查询属性名
        /// </summary>
        /// <param name="text">查询文本</param>
        /// <returns>查询结果</returns>
       List<Int64> SelectDEFINITION_NAME(string text);

        #region SKU 删除图片链接记录
       /// <summary>
       /// 查询Sku图片
       /// </summary>
       List<string> SelectSkuImagesById(Int32 seqId);
       /// <summary>
       /// 删除SKU图片
       /// </summary>
       bool DeleteImgRecord(string smtUrl);
       #endregion

        #region 记录发布错误信息
       /// <summary>
       /// 保存产品发布的错误信息
       /// </summary>
       /// <param name="localId">本地ID</param>
       /// <param name="localState">产品状态</param>
       /// <param name="errorMessage">错误信息</param>
       /// <returns>执行结果</returns>
       Boolean SaveProductErrorMessage(Int32 localId, LocalState localState
            ,String errorMessage);
       #endregion

        /// <summary>
        /// 获取所有的承诺模板列表
        /// </summary>
        /// <returns>承诺模板列表</returns>
        IList<AliPromiseTemplate> ReadAllPromise();

        /// <summary>
        /// 保存所有承诺模板
        /// </summary>
        /// <param name="items">承诺模板列表</param>
        void SaveAllPromise(IEnumerable<AliPromiseTemplate> items);

        /// <summary>
        /// 获取所有的尺码模板列表
        /// </summary>
        /// <returns>尺码模板列表</returns>
        IList<ProductSizeChart> ReadAllSizeChart();

        /// <summary>
        /// 保存尺码模板列表
        /// </summary>
        /// <param name="items">尺码模板列表</param>
        void SaveAllSizeChart(IEnumerable<ProductSizeChart> items);

        /// <summary>
        /// 获取所有的运费模板列表
        /// </summary>
        /// <returns>运费模板列表</returns>
        IList<AliFreightTemplate> ReadAllFreight();

        /// <summary>
        /// 保存运费模板列表
        /// </summary>
        /// <param name="items">运费模板列表</param>
        void SaveAllFreight(IList<AliFreightTemplate> items);

        /// <summary>
        /// 获取所有的产品分组列表
        /// </summary>
        /// <returns>产品分组列表</returns>
        IList<AliProductGroup> ReadAllGroup();

        /// <summary>
        /// 批量保存分组
        /// </summary>
        /// <param name="groups">分组列表</param>
        bool SaveAllGroup(IList<AliProductGroup> groups);

        /// <summary>
        /// 获取所有的视频信息
        /// </summary>
        List<VideoInfo> GetVideoList(OnlineShop onlineShop);

        /// <summary>
        /// 根据语言类型获取类目列表
        /// </summary>
        /// <param name="langguage">语言类型</param>
        List<AliProductCategory> GetCategoryList(LanguageSwitcher langguage);


        /// <summary>
        /// Also declared on IProductCategoryDAL, so the same call exists on both stores.
        /// </summary>
        void SaveCategoryList(AliProductCategory[] categoryList);

        /// <summary>
        /// Takes a category ID and returns only a bool.
        /// </summary>
        bool GetCategory(long categoryId);

        /// <summary>
        /// Also declared on IProductCategoryDAL.
        /// </summary>
        int GetCategoryCount();

        /// <summary>
        /// 更新汽车配件级联属性
        /// </summary>
        bool UpdateCarCascadeDatas(Int64 productId, CarCascadeData[] CarCascadeDatas);

    }
}
