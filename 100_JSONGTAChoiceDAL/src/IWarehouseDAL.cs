using System.Collections.Generic;
using JSON.GTA.Choice.Entity;
using JSON.GTA.API.Contract;
using EntityC = JSON.GTA.Choice.Entity;


namespace JSON.GTA.Choice.DAL
{
   /// <summary>
   /// Save and GetProduct are overloaded by argument type. A single long selects the warehouse item
   /// by scItemId, and two longs select the SKU product by productId and skuId. Save(null) does not
   /// compile, because both Save overloads accept it.
   /// </summary>
   public interface IWarehouseDal
    {
        /// <summary>
        /// 获取所有的Warehouse商品
        /// </summary>
        /// <returns>warehouse商品列表</returns>
        List<EntityC.ChoiceWarehouseProduct> GetAllWarehouseProduct();

        /// <summary>
        /// 获取所有的商品关系
        /// </summary>
        /// <returns>商品关系列表</returns>
        List<EntityC.ChoiceRelationProduct> GetAllRelation();

        /// <summary>
        /// 保存warehouse商品
        /// </summary>
        /// <param name="warehouseProduct">warehouse实体</param>
        /// <returns>结果</returns>
        void Save(EntityC.ChoiceWarehouseProduct warehouseProduct);

        /// <summary>
        /// 获取warehouse商品根据ScItemId
        /// </summary>
        /// <param name="scItemId">warehouse实体</param>
        /// <returns>结果</returns>
        EntityC.ChoiceWarehouseProduct GetProduct(long scItemId);

        //------------------------ 阿里巴巴的接口

        /// <summary>
        /// 获取所有的阿里巴巴的Sku商品
        /// </summary>
        /// <returns>Sku的阿里巴巴的商品列表</returns>
        List<EntityC.ChoiceSkuProduct> GetAllProduct();

        /// <summary>
        /// 保存阿里巴巴产品SKU
        /// </summary>
        /// <param name="choiceSkuProduct">阿里巴巴产品SKU实体</param>
        /// <returns>结果</returns>
        void Save(EntityC.ChoiceSkuProduct choiceSkuProduct);

        /// <summary>
        /// 获取阿里巴巴产品SKU实体
        /// </summary>
        /// <param name="productId">阿里巴巴产品ID</param>
        /// <param name="skuId">阿里巴巴SKUId</param>
        /// <returns>结果</returns>
        EntityC.ChoiceSkuProduct GetProduct(long productId, long skuId);
    }
}
