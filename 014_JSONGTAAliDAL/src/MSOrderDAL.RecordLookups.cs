/*
 * Reads order-related data from a shop's SQLite stores for the partial MSOrderDAL class.
 * SelectAliOperatingRecord loads all AliOperatingRecord rows for one order from the shop's record
 * database and returns them newest first. GetOrderPacketInfo queries the order database for rows
 * matching a tracking number and PostAccountId, joined to their packet rows, and turns each row
 * into an OrderPacketInfo through getEntityOrderPacket.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Entity.Warehouse;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    ///     MS订单信息数据操作接口
    /// </summary>
    public partial class MSOrderDAL : IMSOrderDAL
    {
        public static ILog Logger = LogProvider.GetCurrentClassLogger();

        private static readonly MSOrderDAL _current = new MSOrderDAL();

        public List<OperatingRecordClass> SelectAliOperatingRecord(OnlineShop shop, long orderId)
        {
            try
            {
                var sb = new StringBuilder();
                sb.Append(string.Format("select * from AliOperatingRecord where OrderID={0};", orderId));
                var list = new List<OperatingRecordClass>();
                using (DataSet ds = SqliteHelper.ExecuteDataSet(shop.OrderRecordConnectionString, CommandType.Text,
                    sb.ToString(), null))
                {
                    using (DataTable dt = ds.Tables[0])
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Columns are converted by name, and OperatingFunction is stored as an
                            // integer that is cast to OperatingRecordEnum. A NULL in OrderID,
                            // OperatingDatetime or OperatingFunction makes Convert throw, which
                            // the catch below handles.
                            var entity = new OperatingRecordClass(Convert.ToInt64(dr["OrderID"]),
                                Convert.ToDateTime(dr["OperatingDatetime"]),
                                (OperatingRecordEnum) Convert.ToInt32(dr["OperatingFunction"]),
                                dr["OperationDetails"].ToString());
                            list.Add(entity);
                        }
                    }
                }
                // Sorting happens in memory after loading, with the latest OperatingDatetime
                // first. An order with no records yields an empty list.
                return list.OrderByDescending(o => o.OperatingDatetime).ToList();
            }
            catch (Exception ex)
            {
                // The message is reported together with the connection string that was used, then
                // rethrown so callers still get the original exception.
                StaticConfiguration.DatabaseShowMessage(ex.Message, shop.OrderRecordConnectionString);
                throw;
            }
        }

        public OrderPacketInfo[] GetOrderPacketInfo(OnlineShop currentShop, MemberMark[] marks,
            MemberAliLogisticsWay[] logisticsWays, string TRACKINGNUMBER, string LogisticsOrderCode)
        {
            #region 数据库操作

            string sql =
                "select info.order_id,info.ID,packet.* from ALI_ORDER_INFO info left join ali_order_packet packet on info.id= packet.ORDER_AUTOID where TRACKINGNUMBER=@TRACKINGNUMBER and PostAccountId=@PostAccountId";
            // LogisticsOrderCode is bound to @PostAccountId, so it is matched against the
            // PostAccountId column.
            SQLiteParameter[] parameters =
            {
                new SQLiteParameter("@TRACKINGNUMBER", DbType.String) {Value = TRACKINGNUMBER},
                new SQLiteParameter("@PostAccountId", DbType.String) {Value = LogisticsOrderCode}
            };
            using (DataSet ds = SqliteHelper.ExecuteDataSet(currentShop.OrderConnectionString, CommandType.Text, sql,
                parameters))
            {
                DataTable dt = ds.Tables[0];
                var list = new List<OrderPacketInfo>();
                foreach (DataRow dr in dt.Rows)
                {
                    // Only ID and OrderID are filled on this AliOrder. It is passed as the owning
                    // order to getEntityOrderPacket, together with the row and logisticsWays.
                    var order = new AliOrder(currentShop);
                    order.ID = dr["ID"].ToInt64(0);
                    order.OrderID = dr["order_id"].ToInt64(0);
                    list.Add(getEntityOrderPacket(dr, order, logisticsWays));
                }
                return list.ToArray();
            }

            #endregion
        }
    }
}
