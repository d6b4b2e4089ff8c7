using System.Collections.Generic;
using JSON.GTA.API.Contract;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.DAL
{
    /// <summary>
    /// 本地产品存储
    /// </summary>
    public interface IProductDAL
    {
        LazadaProduct[] GetAllProducts();

        LazadaProductSimply[] GetAllProductSimplys(MemberMark[] marks);

        LazadaProduct GetOneProduct(int localId, MemberMark[] marks);

        void SaveProduct(LazadaProduct product);

        void UpdateProduct(LazadaProduct product);

        bool DeleteProduct(int[] localIds);

        bool SetMark(Dictionary<long, IList<MemberMark>> marks);

        bool ExistSellerSku(string sellerSku, int localId);
    }
}
