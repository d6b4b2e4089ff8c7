/*
 * Contract for the local product store. It covers saving a new product with its skus and reading
 * all products, with or without skus, or one by id. It also covers updating, marking, deleting
 * outright or by flag, and checking whether a seller sku is used by another product.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.TikTok.Entity;
using System.Collections.Generic;

namespace JSON.GTA.TikTok.DAL
{
    public interface ITikTokProductDal
    {
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="tikTokProduct"></param>
        /// <returns></returns>
        bool Save(TikTokProductInfo tikTokProduct);

        List<TikTokProductInfo> GetAll(MemberMark[] marks);

        List<TikTokProductSimply> GetList(MemberMark[] marks);

        TikTokProductInfo GetById(int id, MemberMark[] marks);

        bool UpdateProduct(TikTokProductInfo product);

        bool DeleteProduct(params int[] localId);

        bool SetMark(Dictionary<long, IList<MemberMark>> dict);

        bool SetDeleteProduct(params int[] localId);

        bool ExistSellerSku(string sku, int localId);
    }
}
