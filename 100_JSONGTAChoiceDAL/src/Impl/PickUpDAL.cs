/*
 * Reads and writes rows of the PickupOrder table through the Dapper helpers of DapperDalBase,
 * converting between ChoicePickupOrder models and ChoicePickUpOrderEntity rows with
 * ChoiceOrderEntityMapper. Query limits rows to the current AppContext.AccountId, adds optional
 * filter clauses, and runs a paged select and a count that share one parameter object. Save
 * inserts a full row, Update rewrites a subset of columns by LocalId, and Delete removes by
 * LocalId. Current builds a new instance on the ChoiceOrderDB connection string each time it is
 * read.
 */
using JSON.GTA.Choice.DAL.Entity;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.DAL.Mapper;
using JSON.GTA.DAL.Dapper;
using JSON.GTA.API.Contract;
using System.Linq;
using System.Text;
using System;

namespace JSON.GTA.Choice.DAL.Impl
{
    /// <summary>
    /// 提货单
    /// </summary>
    public class PickUpDAL : DapperDalBase, IPickUpDAL
    {
        public PickUpDAL(string connection) : base(connection) { }

        /// <summary>
        /// Nothing is cached: every read of Current constructs a new PickUpDAL.
        /// </summary>
        public static PickUpDAL Current { get { return new PickUpDAL(DatabaseInfo.ChoiceOrderDB.ConnectionString); } }

        /// <summary>
        /// 删除提单
        /// </summary>
        public bool Delete(int localId)
        {
            string sql = "DELETE FROM PickupOrder WHERE LocalId=@LocalId;";
            return this.ExcuteSql(sql, new { LocalId = localId });
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        public ListResult<ChoicePickupOrder> Query(int pageIndex, int pageSize, PickupOrderFilter receiptFilter)
        {
            // A pageIndex of 0 is treated as the first page; any other value is used as given.
            if (pageIndex == 0)
            {
                pageIndex = 1;
            }

            // The builder collects extra "and" clauses that follow the AccountId condition. A
            // clause is added only when its filter field is set, so unset fields leave the result
            // unrestricted. A null filter adds no clauses.
            StringBuilder builder = new StringBuilder();
            if (receiptFilter != null)
            {
                if (!receiptFilter.StatusDesc.IsEmpty())
                {
                    builder.Append(" and StatusDesc=@StatusDesc ");
                }
                if (!receiptFilter.PickupOrderNumber.IsEmpty())
                {
                    builder.Append(" and  PickupOrderNumber = @PickupOrderNumber ");
                }
                // A ShopId of 0 or less means no shop filter.
                if (receiptFilter.ShopId > 0)
                    builder.Append(" and  ShopId = @ShopId ");

            }
            // "limit @Limit,@PageSize" takes an offset and a row count. For example, pageIndex 3
            // and pageSize 20 give Limit 40, which returns rows 41 to 60 in newest-first
            // CreateTime order.
            var queryCmd = "select * from PickupOrder  where  AccountId=@AccountId " + builder.ToString() + " order by CreateTime desc limit @Limit,@PageSize";

            // The count uses the same filter text, so it counts every matching row across all
            // pages.
            var countCmd = "select count(1) from PickupOrder  where AccountId=@AccountId " + builder.ToString() + " order by CreateTime desc";

            // One parameter object serves both commands. Filter values fall back to null or 0 when
            // no filter is given.
            var param = new
            {
                Limit = (pageIndex - 1) * pageSize,
                PageSize = pageSize,
                StatusDesc = receiptFilter != null ? receiptFilter.StatusDesc : null,
                ShopId = receiptFilter != null ? receiptFilter.ShopId : 0,
                AccountId = AppContext.AccountId,
                PickupOrderNumber = receiptFilter != null ? receiptFilter.PickupOrderNumber : null
            };
            var list = ChoiceOrderEntityMapper.ToModel(this.Query<ChoicePickUpOrderEntity>(queryCmd.ToString(), param));
            var count = this.ExcuteSql<int>(countCmd, param);
            // The ListResult carries the normalised pageIndex together with the total count.
            return new ListResult<ChoicePickupOrder>(list.ToArray(), pageIndex, pageSize, count);
        }
        /// <summary>
        /// 保存提单
        /// </summary>
        public bool Save(ChoicePickupOrder order)
        {
            // LocalId is not in the column list, so this insert never writes it.
            string sql = @"INSERT INTO PickupOrder (PickupOrderNumber, ShopId, OrderType, EstimatedPickupDate, CarType, BizType, EstimatedWeight, ShippingMethod, EstimatedBoxNumber, EstimatedVolume, OrderNoList, GoodsType, ContactArea, ContactAddress, ContactAreaId, ContactPhone, ContactName, ContactAddressContext, PreArriveTime, PickupFailedReason, ActualBoxNumber, ActualPickupTime, ActualReceivedTime, ActualWeight, CarNo, ActualVolume, WhcOrderNoList, CancelReason, ActualFee, EstimatedFee, EstimatedPickupTime, StatusDesc, DriverName, DriverPhone, StoreCode,AccountId, CreateTime, UpdateTime,PickupData) VALUES(@PickupOrderNumber,@ShopId,@OrderType,@EstimatedPickupDate,@CarType,@BizType,@EstimatedWeight,@ShippingMethod,@EstimatedBoxNumber,@EstimatedVolume,@OrderNoList,@GoodsType,@ContactArea,@ContactAddress,@ContactAreaId,@ContactPhone,@ContactName,@ContactAddressContext,@PreArriveTime,@PickupFailedReason,@ActualBoxNumber,@ActualPickupTime,@ActualReceivedTime,@ActualWeight,@CarNo,@ActualVolume,@WhcOrderNoList,@CancelReason,@ActualFee,@EstimatedFee,@EstimatedPickupTime,@StatusDesc,@DriverName,@DriverPhone,@StoreCode,@AccountId,@CreateTime,@UpdateTime,@PickupData);";

            // CreateTime and UpdateTime are taken from the mapped entity as they are; this method
            // does not set them.
            return this.ExcuteSql(sql, ChoiceOrderEntityMapper.ToEntity(order));
        }
        /// <summary>
        /// 更新提单
        /// </summary>
        public bool Update(ChoicePickupOrder order)
        {
            // Only the listed columns change, so fields such as PickupOrderNumber, ShopId,
            // OrderType and the contact details stay as first saved. The row is found by LocalId,
            // which the order must carry.
            string sql = @"UPDATE PickupOrder SET EstimatedPickupDate=@EstimatedPickupDate, EstimatedWeight=@EstimatedWeight, EstimatedBoxNumber=@EstimatedBoxNumber, EstimatedVolume=@EstimatedVolume, PreArriveTime=@PreArriveTime, PickupFailedReason=@PickupFailedReason, ActualBoxNumber=@ActualBoxNumber, ActualPickupTime=@ActualPickupTime, ActualReceivedTime=@ActualReceivedTime, ActualWeight=@ActualWeight, CarNo=@CarNo, ActualVolume=@ActualVolume, WhcOrderNoList=@WhcOrderNoList, CancelReason=@CancelReason, ActualFee=@ActualFee, EstimatedFee=@EstimatedFee, EstimatedPickupTime=@EstimatedPickupTime, StatusDesc=@StatusDesc, DriverName=@DriverName, AccountId=@AccountId, DriverPhone=@DriverPhone, UpdateTime=@UpdateTime,PickupData=@PickupData WHERE LocalId=@LocalId;";
            var entity = ChoiceOrderEntityMapper.ToEntity(order);
            // UpdateTime is overwritten with the local clock after mapping, so any value on the
            // order is ignored.
            entity.UpdateTime = System.DateTime.Now;
            return this.ExcuteSql(sql, entity);
        }
    }
}
