/*
 * Converts purchase orders, their product lines and pickup orders between the domain models and
 * the storage entities, in both directions, as extension methods. Each mapper returns null for a
 * null input, and the collection overloads apply the single-item mappers to each element. List
 * fields are stored as comma-joined strings and split back on commas. Nested objects such as SKU
 * products and pickup data go through ToJsonData and are read back with the typed ToJsonData
 * overload. A shop is stored as its ShopId and restored by looking that id up in
 * AppContext.AssociatedShops. When an order is loaded, the order model is built first and then
 * handed to each product line, which takes its shop and parent from it.
 */
namespace JSON.GTA.Choice.DAL.Mapper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using JSON.GTA.API.Contract;
    using JSON.GTA.Choice.DAL.Entity;
    using JSON.GTA.Choice.Entity;
    using JSON.GTA.Entity;
    using Newtonsoft.Json;

    /// <summary>
    /// 采购单数据模型映射
    /// </summary>
    public static class ChoiceOrderEntityMapper
    {
        /// <summary>
        /// Copies the order's scalar fields onto a new entity. CurrentShop is dereferenced for its
        /// ShopId, so an order with no shop cannot be mapped. Product lines are not included here;
        /// they are mapped separately with the ToEntity overload that takes the order's id.
        /// </summary>
        public static ChoiceOrderEntity ToEntity(this ChoiceOrder order)
        {
            if (order != null)
            {
                // WhcOrderNoList is joined with commas only when IsEmptyAndGreaterThanZero returns
                // true, and is null otherwise; for example ["W1","W2"] becomes "W1,W2". Marks are
                // passed to ContractHelper.marksJion as an array, or as null when the order has
                // none.
                var o = new ChoiceOrderEntity()
                {
                    Creator = order.Creator,
                    OrderType = order.OrderType,
                    GmtCreate = order.GmtCreate,
                    GmtExpiration = order.GmtExpiration,
                    HasPacket = order.HasPacket,
                    LocalRemark = order.LocalRemark,
                    LocalState = order.LocalState,
                    LocalId = order.LocalId,
                    OnlineState = order.OnlineState,
                    PreArriveTime = order.PreArriveTime,
                    PurchaseOrderNo = order.PurchaseOrderNo,
                    WhcOrderNoList = order.WhcOrderNoList.IsEmptyAndGreaterThanZero() ? string.Join(",", order.WhcOrderNoList) : null,
                    ShopId = order.CurrentShop.ShopId,
                    StatusDesc = order.StatusDesc,
                    StoreCode = order.StoreCode,
                    StoreName = order.StoreName,
                    SupplierId = order.SupplierId,
                    SupplierName = order.SupplierName,
                    TotalAmount = order.TotalAmount,
                    TotalQuantity = order.TotalQuantity,
                    TotalSkuCount = order.TotalSkuCount,
                    Marks = ContractHelper.marksJion(order.Marks == null ? null : order.Marks.ToArray())
                };
                return o;
            }
            return null;
        }

        /// <summary>
        /// Maps each product line with the given id as its OrderLocalId. Select is deferred, so
        /// nothing is converted until the result is enumerated, and each enumeration builds new
        /// entity objects. A null element yields a null entry rather than an exception.
        /// </summary>
        public static IEnumerable<ChoiceOrderDetailEntity> ToEntity(this ChoiceOrderProduct[] details, int orderId)
        {
            if (details != null)
                return details.Select(x =>
                {
                    return x.ToEntity(orderId);
                });
            return null;
        }

        /// <summary>
        /// Maps each stored order with the details already attached to its OrderDetails property,
        /// so those must be loaded for the products to appear. Like the other sequence overloads,
        /// it is deferred and returns null, not an empty sequence, for null input.
        /// </summary>
        public static IEnumerable<ChoiceOrder> ToModel(this IEnumerable<ChoiceOrderEntity> entity, MemberMark[] marks)
        {
            if (entity != null)
                return entity.Select(x => x.ToModel(x.OrderDetails, marks));
            return null;
        }

        /// <summary>
        /// Single-order form of the above: it forwards the entity's own OrderDetails to the
        /// three-argument ToModel.
        /// </summary>
        public static ChoiceOrder ToModel(this ChoiceOrderEntity entity, MemberMark[] marks)
        {
            if (entity != null)
                return entity.ToModel(entity.OrderDetails, marks);
            return null;
        }

        /// <summary>
        /// The entity's OrderLocalId comes from the orderId argument, not from the product, so the
        /// caller is what links the line to its order. ChoiceSkuProducts is turned into its stored
        /// form with ToJsonData, and the reverse mapping reads it back as ChoiceSkuProduct[].
        /// </summary>
        public static ChoiceOrderDetailEntity ToEntity(this ChoiceOrderProduct detail, int orderId)
        {
            if (detail != null)
            {
                var di = new ChoiceOrderDetailEntity()
                {
                    Quantity = detail.Quantity,
                    TaxRate = detail.TaxRate,
                    StoreCode = detail.StoreCode,
                    ExtendFields = detail.ExtendFields,
                    ImageUrl = detail.ImageUrl,
                    NoTaxPurchaseAmountDec = detail.NoTaxPurchaseAmountDec,
                    NoTaxPurchasePriceDec = detail.NoTaxPurchasePriceDec,
                    OrderLocalId = orderId,
                    ProductId = detail.ProductId,
                    ProductName = detail.ProductName,
                    PurchaseAmountDec = detail.PurchaseAmountDec,
                    PurchasePriceDec = detail.PurchasePriceDec,
                    ReceivedDefectiveQty = detail.ReceivedDefectiveQty,
                    Barcode = detail.Barcode,
                    ReceivedNormalQty = detail.ReceivedNormalQty,
                    ChoiceSkuProducts = detail.ChoiceSkuProducts.ToJsonData()
                };
                return di;
            }
            return null;
        }

        #region 提货单
        /// <summary>
        /// 转换成集合
        /// </summary>
        /// <param name="pickOrders"></param>
        /// <returns></returns>
        public static IEnumerable<ChoicePickupOrder> ToModel(this IEnumerable<ChoicePickUpOrderEntity> pickOrders)
        {
            // Deferred projection: each stored pickup order is converted only when the result is
            // enumerated, using the single-item ToModel below.
            if (pickOrders != null)
            {
                return pickOrders.Select(x => x.ToModel());
            }
            return null;
        }

        /// <summary>
        /// 转成实体
        /// </summary>
        /// <param name="pickOrder"></param>
        /// <returns></returns>
        public static ChoicePickupOrder ToModel(this ChoicePickUpOrderEntity pickOrder)
        {
            if (pickOrder != null)
            {
                // OrderNoList becomes an ObservableCollection and WhcOrderNoList a List, both by
                // splitting on commas. For example, "A,B" gives two items, and an empty string
                // gives one empty item. OwnerShop is the first associated shop whose ShopId
                // matches, or null when none matches. A null PickupData column yields a new
                // PickupData instead of null; otherwise the stored form is read back with
                // ToJsonData<PickupData>.
                return new ChoicePickupOrder()
                 {
                     ActualBoxNumber = pickOrder.ActualBoxNumber,
                     ActualFee = pickOrder.ActualFee,
                     ActualPickupTime = pickOrder.ActualPickupTime,
                     ActualReceivedTime = pickOrder.ActualReceivedTime,
                     ActualVolume = pickOrder.ActualVolume,
                     ActualWeight = pickOrder.ActualWeight,
                     BizType = pickOrder.BizType,
                     CancelReason = pickOrder.CancelReason,
                     CarNo = pickOrder.CarNo,
                     CarType = pickOrder.CarType,
                     ContactAddress = pickOrder.ContactAddress,
                     ContactAddressContext = pickOrder.ContactAddressContext,
                     ContactArea = pickOrder.ContactArea,
                     ContactAreaId = pickOrder.ContactAreaId,
                     ContactName = pickOrder.ContactName,
                     ContactPhone = pickOrder.ContactPhone,
                     DriverName = pickOrder.DriverName,
                     DriverPhone = pickOrder.DriverPhone,
                     EstimatedBoxNumber = pickOrder.EstimatedBoxNumber,
                     EstimatedFee = pickOrder.EstimatedFee,
                     EstimatedPickupDate = pickOrder.EstimatedPickupDate,
                     EstimatedPickupTime = pickOrder.EstimatedPickupTime,
                     EstimatedVolume = pickOrder.EstimatedVolume,
                     EstimatedWeight = pickOrder.EstimatedWeight,
                     GoodsType = pickOrder.GoodsType,
                     LocalId = pickOrder.LocalId,
                     OrderNoList = pickOrder.OrderNoList == null ? null : pickOrder.OrderNoList.Split(',').ToObservableCollection(),
                     OrderType = pickOrder.OrderType,
                     PickupFailedReason = pickOrder.PickupFailedReason,
                     PickupOrderNumber = pickOrder.PickupOrderNumber,
                     PreArriveTime = pickOrder.PreArriveTime,
                     ShippingMethod = pickOrder.ShippingMethod,
                     StatusDesc = pickOrder.StatusDesc,
                     StoreCode = pickOrder.StoreCode,
                     CreateTime = pickOrder.CreateTime,
                     WhcOrderNoList = pickOrder.WhcOrderNoList == null ? null : pickOrder.WhcOrderNoList.Split(',').ToList(),
                     OwnerShop = JSON.GTA.AppContext.AssociatedShops.FirstOrDefault(x => x.ShopId == pickOrder.ShopId),
                     PickupData = pickOrder.PickupData == null ? new PickupData() : pickOrder.PickupData.ToJsonData<PickupData>()
                 };
            }
            return null;
        }
        #endregion

        #region 从DAL到BLL
        #region 订单
        /// <summary>
        /// Builds the order model first and then maps its products with that model as their parent.
        /// CurrentShop must already be set by the initializer before the details are mapped,
        /// because each ChoiceOrderProduct is constructed with orderModel.CurrentShop.
        /// WhcOrderNoList is split on commas into an array.
        /// </summary>
        public static ChoiceOrder ToModel(this ChoiceOrderEntity order, IEnumerable<ChoiceOrderDetailEntity> details, MemberMark[] marks)
        {
            if (order != null)
            {
                var model = new ChoiceOrder()
                {
                    Creator = order.Creator,
                    OrderType = order.OrderType,
                    GmtCreate = order.GmtCreate,
                    HasPacket = order.HasPacket,
                    GmtExpiration = order.GmtExpiration,
                    LocalId = order.LocalId,
                    LocalRemark = order.LocalRemark,
                    LocalState = order.LocalState,
                    OnlineState = order.OnlineState,
                    TotalQuantity = order.TotalQuantity,
                    PreArriveTime = order.PreArriveTime,
                    PurchaseOrderNo = order.PurchaseOrderNo,
                    WhcOrderNoList = order.WhcOrderNoList == null ? null : order.WhcOrderNoList.Split(','),
                    StatusDesc = order.StatusDesc,
                    StoreCode = order.StoreCode,
                    StoreName = order.StoreName,
                    SupplierId = order.SupplierId,
                    SupplierName = order.SupplierName,
                    TotalAmount = order.TotalAmount,
                    TotalSkuCount = order.TotalSkuCount,
                    CurrentShop = JSON.GTA.AppContext.AssociatedShops.FirstOrDefault(x => x.ShopId == order.ShopId),
                };
                // Marks are resolved only when a mark list is supplied; with null marks the model
                // keeps whatever Marks its constructor gives. The stored order.Marks is read
                // through GetMarks against the supplied marks.
                if (marks != null) model.Marks = new MarkCollection(order.Marks.GetMarks(marks));
                // Null details leave OrderProducts null. Unlike the deferred sequence overloads,
                // this conversion runs at once because the details overload calls ToArray, so the
                // products already exist when the model is returned.
                model.OrderProducts = details.ToModel(model);
                return model;
            }
            return null;
        }

        public static ChoiceOrderProduct[] ToModel(this IEnumerable<ChoiceOrderDetailEntity> details, ChoiceOrder orderModel)
        {
            // ToArray creates each product line once, and every line shares the same parent order
            // model.
            if (details != null)
                return details.Select(x => x.ToModel(orderModel)).ToArray();
            return null;
        }

        /// <summary>
        /// When detail is non-null, orderModel is dereferenced for CurrentShop, so it must not be
        /// null. The product's own LocalId is copied, but the entity's OrderLocalId is not. The
        /// link back to the order is the orderModel passed to the constructor.
        /// </summary>
        public static ChoiceOrderProduct ToModel(this ChoiceOrderDetailEntity detail, ChoiceOrder orderModel)
        {
            if (detail != null)
            {
                var di = new ChoiceOrderProduct(orderModel.CurrentShop, orderModel)
                {
                    ExtendFields = detail.ExtendFields,
                    ImageUrl = detail.ImageUrl,
                    LocalId = detail.LocalId,
                    NoTaxPurchaseAmountDec = detail.NoTaxPurchaseAmountDec,
                    NoTaxPurchasePriceDec = detail.NoTaxPurchasePriceDec,
                    ProductId = detail.ProductId,
                    ProductName = detail.ProductName,
                    PurchaseAmountDec = detail.PurchaseAmountDec,
                    PurchasePriceDec = detail.PurchasePriceDec,
                    ReceivedDefectiveQty = detail.ReceivedDefectiveQty,
                    ReceivedNormalQty = detail.ReceivedNormalQty,
                    ChoiceSkuProducts = detail.ChoiceSkuProducts.ToJsonData<ChoiceSkuProduct[]>(),
                    StoreCode = detail.StoreCode,
                    TaxRate = detail.TaxRate,
                    Barcode = detail.Barcode,
                    Quantity = detail.Quantity
                };
                return di;
            }
            return null;
        }
        #endregion
        #endregion
        #region 提货数据
        /// <summary>
        /// 转成实体
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public static ChoicePickUpOrderEntity ToEntity(this ChoicePickupOrder order)
        {
            // Converts a pickup order to its record. OwnerShop must be set, because its ShopId is
            // read directly. WhcOrderNoList is stored as null when it has no entries, while
            // OrderNoList is joined unless it is null.
            if (order != null)
            {
                // AccountId is written here, and PickupData is converted with ToJsonData. When
                // reading back, a null PickupData column becomes a new, empty PickupData.
                return new ChoicePickUpOrderEntity()
                {
                    ActualBoxNumber = order.ActualBoxNumber,
                    PickupFailedReason = order.PickupFailedReason,
                    StoreCode = order.StoreCode,
                    LocalId = order.LocalId,
                    AccountId = order.AccountId,
                    WhcOrderNoList = order.WhcOrderNoList.IsEmptyAndGreaterThanZero() ? string.Join<string>(",", order.WhcOrderNoList) : null,
                    StatusDesc = order.StatusDesc,
                    ShopId = order.OwnerShop.ShopId,
                    ShippingMethod = order.ShippingMethod,
                    PreArriveTime = order.PreArriveTime,
                    PickupOrderNumber = order.PickupOrderNumber,

                    ActualFee = order.ActualFee,
                    ActualPickupTime = order.ActualPickupTime,
                    ActualReceivedTime = order.ActualReceivedTime,
                    ActualVolume = order.ActualVolume,
                    ActualWeight = order.ActualWeight,
                    BizType = order.BizType,
                    CancelReason = order.CancelReason,
                    CarNo = order.CarNo,
                    CarType = order.CarType,
                    ContactAddress = order.ContactAddress,
                    ContactAddressContext = order.ContactAddressContext,
                    ContactArea = order.ContactArea,
                    ContactAreaId = order.ContactAreaId,
                    ContactName = order.ContactName,
                    ContactPhone = order.ContactPhone,
                    DriverName = order.DriverName,
                    DriverPhone = order.DriverPhone,
                    EstimatedBoxNumber = order.EstimatedBoxNumber,
                    EstimatedFee = order.EstimatedFee,
                    EstimatedPickupDate = order.EstimatedPickupDate,
                    EstimatedPickupTime = order.EstimatedPickupTime,
                    EstimatedVolume = order.EstimatedVolume,
                    EstimatedWeight = order.EstimatedWeight,
                    GoodsType = order.GoodsType,
                    OrderNoList = order.OrderNoList == null ? null : string.Join(",", order.OrderNoList),
                    OrderType = order.OrderType,
                    PickupData = order.PickupData.ToJsonData(),
                };
            }
            return null;
        }
        #endregion
    }
}
