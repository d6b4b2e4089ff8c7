using System;
using System.Collections.Generic;

using JSON.GTA.Ali.Entity;
namespace JSON.GTA.Choice.DAL
{
    /// <summary>
    /// Both delete methods take params ids. Calling one with no arguments passes an empty array,
    /// not null. SetDeleteProduct only marks rows, per its summary.
    /// </summary>
    public interface IProductDAL
    {
        /// <summary>
        /// 保存产品
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        Boolean SaveProduct(Choice.Entity.ChoiceProductInfo product);


        /// <summary>
        /// 查询产品的变参详情
        /// </summary>
        /// <param name="localIds"></param>
        /// <returns></returns>
        string[] GetProductDetails(Int32[] localIds);

        /// <summary>
        /// 获取所有产品
        /// </summary>
        /// <returns></returns>
        Choice.Entity.ChoiceProductInfo[] GetAllProducts();

        /// <summary>
        /// Returns the simplified product form, which SaveProductDiagnosis also takes.
        /// </summary>
        Choice.Entity.ChoiceProductSimply[] GetAllProductSimplys(GTA.API.Contract.MemberMark[] marks);



        /// <summary>
        /// 根据本地Id查询产品
        /// </summary>
        /// <param name="localId"></param>
        /// <param name="marks"></param>
        /// <returns></returns>
        Choice.Entity.ChoiceProductInfo GetOneProduct(Int32 localId, GTA.API.Contract.MemberMark[] marks);

        /// <summary>
        /// 更新产品
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        bool UpdateProduct(Choice.Entity.ChoiceProductInfo product);



        /// <summary>
        /// DeleteProduct removes rows, unlike SetDeleteProduct, which only marks them per its
        /// summary.
        /// </summary>
        bool DeleteProduct(params Int32[] localId);


        /// <summary>
        /// Keys here are long, while IOrderDAL.SetMark keys by int local id, so the two
        /// dictionaries are not interchangeable.
        /// </summary>
        bool SetMark(Dictionary<long, IList<GTA.API.Contract.MemberMark>> dict);

        /// <summary>
        /// 用于标记删除
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        bool SetDeleteProduct(params Int32[] localId);
        
        /// <summary>
        /// 更新汽配产品的汽车属性值
        /// </summary>
        /// <param name="productId">产品Id</param>
        /// <param name="carCascadeDatas">汽配汽车级联属性值</param>
        /// <returns></returns>
        bool UpdateCarCascadeDatas(Int64 productId, CarCascadeData[] carCascadeDatas);
        
        /// <summary>
        /// 根据产品本地Id数组获取自定义属性名称列表
        /// </summary>
        /// <param name="localIds"></param>
        /// <returns></returns>
        List<string> GetCustomPropertyNameListByLocalIds(Int32[] localIds);
        /// <summary>
        /// Writes the diagnosis held on the simplified product, matching the Diagnosis column on
        /// ChoiceProductEntity.
        /// </summary>
        void SaveProductDiagnosis(Choice.Entity.ChoiceProductSimply loclProduct);
    }
}
