/*
 * Thin layer over pickup-order work. Remote operations go to OrderApi: creating and querying
 * pickup orders, printing shipping-mark PDFs and listing merchant warehouses. Local storage of
 * pickup orders goes to PickUpDAL. Both collaborators are taken from their Current properties
 * once, when the single shared instance is built. Every method forwards its arguments to one of
 * them unchanged, except CreatePickupOrder, which chooses between two API calls.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.API;
using JSON.GTA.Choice.DAL;
using JSON.GTA.Choice.DAL.Impl;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BLL
{
    /// <summary>
    /// 交易业务逻辑类
    /// </summary>
    public class ReceiptRecordBLL
    {
        /// <summary>
        /// Captured from OrderApi.Current and PickUpDAL.Current at construction, so a later change
        /// to either Current is not seen by this instance.
        /// </summary>
        private OrderApi orderApi;
        private IPickUpDAL pickUpDAL;
        private static ReceiptRecordBLL _receiptRecordBLL;

        //对交易业务表进行构造和赋值
        private ReceiptRecordBLL()
        {
            orderApi = OrderApi.Current;
            pickUpDAL = PickUpDAL.Current;
        }
        /// <summary>
        /// 创建交易具体实例
        /// </summary>
        /// <returns></returns>
        public static ReceiptRecordBLL CreateInstance()
        {
            // The instance is created on the first call, and every later call returns the same
            // object.
            if (_receiptRecordBLL == null)
            {
                _receiptRecordBLL = new ReceiptRecordBLL();
            }
            return _receiptRecordBLL;
        }
        /// <summary>
        /// code码选取接口判断
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="choicePickupOrder"></param>
        /// <param name="pickupData"></param>
        /// <returns></returns>
        public bool AscpPoUpdateSelfdelivery(OnlineShop CurrentShop, ChoicePickupOrder choicePickupOrder, PickupData pickupData,double? estimate_goods_volume)
        {
            // The shop is passed on each call rather than stored, so the one instance serves every
            // shop; estimate_goods_volume may be null and is forwarded as is.
            return orderApi.AscpPoUpdateSelfdelivery(CurrentShop, choicePickupOrder, pickupData, estimate_goods_volume);
        }
        /// <summary>
        /// 打印自提货物唛头
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="pickup_order_number"></param>
        /// <returns></returns>
        public string CreatePickupShippingMarkPdf(OnlineShop CurrentShop, string pickup_order_number)
        {
            return orderApi.CreatePickupShippingMarkPdf(CurrentShop, pickup_order_number);
        }

        public string AscpPoPrintSelfDeliveryMarkPdf(OnlineShop CurrentShop, string pickup_order_number)
        {
            return orderApi.AscpPoPrintSelfDeliveryMarkPdf(CurrentShop, pickup_order_number);
        }

        /// <summary>
        /// 根据自提订单号获取数据从接口
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="pickup_order_number"></param>
        /// <returns></returns>
        public ChoicePickupOrder QueryPickupOrder(OnlineShop CurrentShop, string pickup_order_number)
        {
            return orderApi.QueryPickupOrder(CurrentShop, pickup_order_number);
        }

        /// <summary>
        /// 根据自提订单号获取数据从接口
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="pickup_order_number"></param>
        /// <returns></returns>
        public PickupData AscpPoQuerysSelfdelivery(OnlineShop CurrentShop, string pickup_order_number)
        {
            return orderApi.AscpPoQuerysSelfdelivery(CurrentShop, pickup_order_number);
        }

        /// <summary>
        /// 创建自提订单
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="choicePickupOrder"></param>
        /// <returns></returns>
        public string CreatePickupOrder(OnlineShop CurrentShop, ChoicePickupOrder choicePickupOrder)
        {
            // Self-delivery orders go to CreatePickupOrder and every other pickup type to
            // CreatePickupOrder1. PickupData must be non-null, because its PickupType is read
            // first.
            if (choicePickupOrder.PickupData.PickupType == ChoicePickupType.SelfDelivery)
            {
                return orderApi.CreatePickupOrder(CurrentShop, choicePickupOrder);
            }
            else
            {
                return orderApi.CreatePickupOrder1(CurrentShop, choicePickupOrder);
            }
        }
        /// <summary>
        /// 返回商户仓库集合
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <returns></returns>
        public ChoicePickuoOrderAddress[] GetMerchantAddressList(OnlineShop CurrentShop)
        {
            return orderApi.GetMerchantAddressList(CurrentShop);
        }
        /// <summary>
        /// 从本地SQLite数据库保存自提订单数据
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public bool SaveChoicePickupOrder(ChoicePickupOrder record)
        {
            return pickUpDAL.Save(record);
        }
        /// <summary>
        /// 从本地SQLite数据库更新自提订单数据
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public bool Update(ChoicePickupOrder record)
        {
            return pickUpDAL.Update(record);
        }
        /// <summary>
        /// 从本地SQLite数据库查询自提订单数据
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="receiptFilter"></param>
        /// <returns></returns>
        public ListResult<ChoicePickupOrder> Query(int pageIndex, int pageSize, PickupOrderFilter receiptFilter)
        {
            // Paging and filtering are left to the DAL; the page index, page size and filter reach
            // it without any checks here.
            return pickUpDAL.Query(pageIndex, pageSize, receiptFilter);
        }
    }
}
