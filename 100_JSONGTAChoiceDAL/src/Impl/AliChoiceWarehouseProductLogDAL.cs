/*
 * Writes rows to the AliChoiceWarehouseProductLog table and prunes old ones, using the base
 * class's ExcuteSql. The connection string is the one the shop passed to the constructor holds for
 * order records. Save appends a row stamped with the current time, and DeleteSeven removes older
 * rows.
 */
using System;
using JSON.GTA.Entity;
using JSON.GTA.DAL.Dapper;

namespace JSON.GTA.Choice.DAL.Impl
{
    public class AliChoiceWarehouseProductLogDAL : DapperDalBase, IAliChoiceWarehouseProductLogDAL
    {
        public AliChoiceWarehouseProductLogDAL(OnlineShop currentShop)
            : base(currentShop.OrderRecordConnectionString)
        {
        }

        /// <summary>
        /// 删除创建时间7天前的数据
        /// </summary>
        /// <returns></returns>
        public bool DeleteSeven()
        {
            // The comparison is strict less-than on a cutoff that includes the time of day. Run at
            // 10:00, a row created at 10:00 seven days earlier stays, while one from 09:59 is
            // removed.
            string sql = @"DELETE FROM AliChoiceWarehouseProductLog WHERE CreateDate<@CreateDate;";
            return ExcuteSql(sql, new { CreateDate = DateTime.Now.AddDays(-7) });
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="ShopId"></param>
        /// <param name="ScItemId"></param>
        /// <param name="ProductId"></param>
        /// <param name="OperationalMatters"></param>
        /// <returns></returns>
        public bool Save(long ShopId, long ScItemId, long ProductId, string OperationalMatters)
        {
            string sql = @"insert into AliChoiceWarehouseProductLog (ShopId,ScItemId,ProductId,OperationalMatters,CreateDate) values (@ShopId,@ScItemId,@ProductId,@OperationalMatters,@CreateDate);";
            return ExcuteSql(sql, new { ShopId = ShopId, ScItemId = ScItemId, ProductId = ProductId, OperationalMatters = OperationalMatters, CreateDate = DateTime.Now });
        }
    }
}
