using System.Collections.Generic;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

using System.Collections.ObjectModel;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 类目
    /// </summary>
    public interface IProductCategory2API : IMustHaveShopInfo
    {
        /// <summary>
        /// 获取属性集合通过类目Id
        /// </summary>
        /// <param name="cateId">类目ID</param>
        /// <param name="parentAttrValueList">
        /// parentAttrValueList的重要提示！！！<para />
        /// List 请保持与 domain.childAttributesList保持完全一致！！！如果有序 亦然<para />
        /// 参数格式化示例
        /// List<KeyValuePair<long, long>> parentAttrValueList2 = new List<KeyValuePair<long, long>>
        /// {
        ///     new KeyValuePair<long, long>(600001L=属性ID, 200008395=属性值ID),
        ///         new KeyValuePair<long, long>(200008998, 627758461),
        ///         new KeyValuePair<long, long>(800084701, 657754119), .. .. ..
        /// };
        /// </param>      
        /// <param name="isRefresh">是否刷新</param>
        /// <param name="IsOverdue">是否强制刷新</param>
        AliProductAttribute2[] GetChildAttributesResultByPostCateIdAndPath(long cateId, List<KeyValuePair<long, long>> parentAttrValueList = null,
            bool isRefresh = false, bool IsOverdue=true);

        /// <summary>
        /// 获取子类目
        /// </summary>
        /// <param name="cateId">父类目，为0表示获取一级类目</param>
        /// <returns>返回类目集合</returns>
        AliProductCategory[] GetChildrenPostCategoryById(long cateId = 0);

        /// <summary>
        /// 获取类目资质
        /// </summary>
        /// <param name="cateId"></param>
        /// <returns></returns>
        CategoryQualification[] CategoryQualificationsList(long cateId);

        /// <summary>
        /// 获取类目列表(需区别有无发布权限的类目)
        /// </summary>
        /// <param name="onlyWithPermission">是否只返回具有发布权限的类目，如果该参数设置为true时登录用户须有操作权限否则返回空集合</param>
        /// <param name="cateId">父类目，为0表示获取一级类目</param>
        /// <returns>类目列表</returns>
        AliProductCategory[] GetCategoryTreeListById(
            bool onlyWithPermission,
            long cateId = 0);

        /// <summary>
        /// 获取Eu责任人信息
        /// </summary>
        /// <param name="categoryId">类目即权限ID</param>
        /// <param name="isRefresh">是否刷新</param>
        ProductMsrEuInfo GetMsrEuInfos(long categoryId, bool isRefresh = false);

        /// <summary>
        /// 查类目通过类目Id
        /// </summary>
        /// <param name="cateId">类目Id</param>
        /// <returns></returns>
        AliProductCategory GetPostCategoryById(long cateId);

        #region 车型
        /// <summary>
        /// 获取汽车通过商品Id
        /// </summary>
        /// <param name="ProductId">商品Id</param>
        /// <returns>车辆型号</returns>
        ReadOnlyCollection<CarCascadeData> CarmodelFindListByProductId(long ProductId);

        /// <summary>
        /// 根据店铺语言返回品牌属性
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        CarmodelBrandData[] CarmodelGetBrand(string lang);

        /// <summary>
        /// 获取国家属性
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        CarmodelCountryData[] CarmodelGetCountry(string lang);

        /// <summary>
        /// 获取link的目标
        /// </summary>
        /// <param name="articleidlist"></param>
        /// <param name="lang"></param>
        /// <param name="linkingtargettype"></param>
        /// <returns></returns>
        string[] CarmodelGetLinktarget(string[] articleidlist, string lang, string linkingtargettype);

        /// <summary>
        /// 查询型号数据源
        /// </summary>
        /// <param name="language"></param>
        /// <param name="searchQuery"></param>
        /// <param name="searchType"></param>
        /// <returns></returns>
        CarmodelArticleDataSource[] CarmodelGetArticle(string language, string searchQuery, long searchType);

        /// <summary>
        /// 通过技术类目Id查找
        /// </summary>
        /// <param name="tecId"></param>
        /// <returns></returns>
        CarmodelFindbytecidDatum[] CarmodelFindByTecId(long tecId);

        /// <summary>
        /// 通过多个技术ID检索相关行指南数据
        /// </summary>
        /// <param name="tecId"></param>
        /// <returns></returns>
        CarmodelFindbytecidsDataSourceList[] CarmodelFindByTecIds(long[] tecId);

        /// <summary>
        /// 更新车型相关信息
        /// </summary>
        /// <param name="ProductId"></param>
        /// <param name="addAfIds"></param>
        /// <param name="deleteAfIds"></param>
        /// <returns></returns>
        bool CarmodelUpdateProductCarInfo(long? ProductId, string[] addAfIds, string[] deleteAfIds);
        #endregion
        #region 类目预测

        /// <summary>
        /// 类目预测
        /// </summary>
        /// <param name="subject">标题</param>
        /// <param name="imageUrl">图片 ,分割</param>
        List<AliProductCategory> CategoryForecast(string subject, string imageUrl);
        #endregion
    }
}
