/*
 * Stores product categories and the data attached to them. That covers category lists (full,
 * cached, or by language), leaf lookups by ID, and property templates addressed by category or by
 * template type. It also holds category SKU strings and national freight quote templates. The
 * current shop is inherited from IBaseDAL.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.DAL
{
    public interface IProductCategoryDAL : IBaseDAL
    {
        #region 数据接口
        /// <summary>
        /// With params, callers may pass zero, one or many IDs, and the result is always a list.
        /// </summary>
        List<AliProductCategory> GetLeafCategoryListByIds(params long[] categoryIds);
        List<AliProductCategory> GetCategoryList();
        List<AliProductCategory> GetCategoryCacheList();
        /// <summary>
        /// Overload of GetCategoryList that narrows the result by language.
        /// </summary>
        List<AliProductCategory> GetCategoryList(LanguageSwitcher langguage);
        int GetCategoryCount();
        long GetInitialCategoryID(long categoryid);
        /// <summary>
        /// Returns nothing, so there is no return value to report a failed save.
        /// </summary>
        void SaveCategoryList(AliProductCategory[] categoryList);

        /// <summary>
        /// 获取一个叶子类目
        /// </summary>
        /// <param name="categoryId">叶子类目Id</param>
        AliProductCategory GetCategroyPaths(long categoryId);

        CategoryProAttrTemplate[] GetAllProAttrTemplate();
        bool AddProAttrTemplate(CategoryProAttrTemplate template);
        /// <summary>
        /// Two rename overloads: this one is scoped to a category ID, the next to an int template
        /// type.
        /// </summary>
        bool UpdateTemplateName(Int64 cateGoryId, String oldName, String newName);
        bool UpdateTemplateName(String oldName, String newName, int templateType);
        bool UpdateTemplate(CategoryProAttrTemplate data, String oldName);
        bool DeleteProAttrTemplate(Int64 CategoeyID, String TemplateName);
        /// <summary>
        /// Deletion, like renaming, is keyed either by category ID and name or by name and
        /// TemplateType.
        /// </summary>
        bool DeleteProAttrTemplate(string TemplateName, TemplateType TemplateType);

        /// <summary>
        /// 添加类目SKU
        /// </summary>
        bool AddProSku(Int64 categoryID,string Sku);

        /// <summary>
        /// 通过类目ID查询SKU
        /// </summary>
        string GetProSkuByCategoryID(Int64 categoryID);

        #endregion

        #region 国家模板

        /// <summary>
        /// 获取所有国家运费模板
        /// </summary>
        NewNationQuoteTemplate[] GetAllNationQuoteTemplate();

        /// <summary>
        /// 删除国家运费模板
        /// </summary>
        bool DeleteNationQuoteTemplate(int seqId);

        /// <summary>
        /// 添加国家模板
        /// </summary>
        bool AddNationQuoteTemplate(NewNationQuoteTemplate template);

        /// <summary>
        /// 更新国家模板
        /// </summary>
        bool UpdateNationQuoteTemplate(NewNationQuoteTemplate template);

        /// <summary>
        /// 是否是汽车配件
        /// </summary>
        bool IsCarCascade(Int64 categoryId);
        #endregion
    }
}
