/*
 * Fetches every product detail module of one shop through the Qimen API. It walks each of the
 * statuses tbd, auditing and approved page by page and maps each page's results into
 * ProductDetailModuleInfo items.
 */
using JSON.GTA.Ali.Entity;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.API
{
    public class ProductDetailModuleQmApi : IProductDetailModule, IMustHaveShopInfo
    {
        private ProductDetailModuleQmApi(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop { get; }

        /// <summary>
        /// Each call returns a new instance bound to the given shop.
        /// </summary>
        public static IProductDetailModule Current( OnlineShop shop)
        {
            return new ProductDetailModuleQmApi(shop);
        }

        public IList<ProductDetailModuleInfo> GetAll()
        {
            var taskModuleStatus = new[] { "tbd", "auditing", "approved" };
            var list = new List<ProductDetailModuleInfo>();
            foreach (var status in taskModuleStatus)
            {
                //page旨在获取分页数量
                for (int page = 1, pageIndex = 1; pageIndex <= page; pageIndex++)
                {
                    var request = new AliexpressPostproductFinddetailmodulelistbyqureyRequest()
                    {
                        Id = CurrentShop.ShopIdentity,
                        PageIndex = pageIndex,
                        ModuleStatus = status
                    };
                    AliexpressPostproductFinddetailmodulelistbyqureyResponse response = ApiHelper.GetQmApi(CurrentShop).PostproductFinddetailmodulelistbyqurey(request);

                    // The call is logged before HandleError inspects the response, so failing
                    // calls are logged too.
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, CurrentShop);

                    // The loop bound is refreshed from each response's TotalPage, so the loop
                    // starts assuming one page and runs until pageIndex passes the reported total;
                    // with TotalPage 3 it requests pages 1, 2 and 3.
                    page = (int)response.Result.TotalPage;

                    //直接映射产品描述模块列表
                    list.AddRange(DetailMapping.Mapping(response));
                }
            }
            return list.ToList();
        }
    }
}
