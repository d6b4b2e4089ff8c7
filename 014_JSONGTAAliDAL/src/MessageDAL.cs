/*
 * Stores a shop's chat channels and their messages in the shop's message database. Each row holds
 * the entity serialized as JSON, plus the key columns that the queries filter and sort on. Every
 * public method first calls Connect, which creates the shop's database folder and both tables if
 * they are missing, so the methods work on a new shop without setup. Saves use insert or replace,
 * so storing a channel or message again overwrites the row with the same key. Reads deserialize
 * the Json column and attach the shop passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// The shop's buyer conversations and their messages, kept in its message database
    /// (tables ALI_MSG_RELATION and ALI_MSG_DETAIL, each row the entity as JSON beside its keys).
    /// </summary>
    public class MessageDAL : IMessageDAL
    {
        /// <summary>
        /// ChannelId keys the channel rows and Id keys the message rows. ExternId is the column
        /// QueryOrderMessageCount matches against an order id.
        /// </summary>
        private const string Schema = @"create table if not exists ALI_MSG_RELATION(ChannelId text primary key, MessageTime datetime, OrderId text, Json text);
create table if not exists ALI_MSG_DETAIL(Id integer primary key, ChannelId text, GmtCreate datetime, ExternId integer, Json text);";

        /// <summary>
        /// Runs the schema on every call, not once; create table if not exists makes the repeats
        /// harmless. The folder is created before the first statement so the database file can be
        /// created inside it.
        /// </summary>
        private static string Connect(OnlineShop shop)
        {
            var connectionString = shop.Databases[DatabaseType.Message].ConnectionString;
            System.IO.Directory.CreateDirectory(shop.GetShopDBPath(true));
            SqliteHelper.ExecuteNonQuery(connectionString, CommandType.Text, Schema);
            return connectionString;
        }

        public void SaveMessageRelation(OnlineShop currentShop, MsgRelationResult[] relation)
        {
            var connectionString = Connect(currentShop);
            // One statement per item. An empty array writes nothing beyond the schema, and a null
            // array throws at the foreach.
            foreach (var item in relation)
            {
                SqliteHelper.ExecuteNonQuery(connectionString, CommandType.Text, "insert or replace into ALI_MSG_RELATION(ChannelId,MessageTime,OrderId,Json) values(@ChannelId,@MessageTime,@OrderId,@Json)",
                    new SQLiteParameter("@ChannelId", item.ChannelId), new SQLiteParameter("@MessageTime", item.MessageTime),
                    new SQLiteParameter("@OrderId", item.OrderId), new SQLiteParameter("@Json", JsonConvert.SerializeObject(item)));
            }
        }

        public void SaveMessageDetail(OnlineShop currentShop, MsgDetailResult[] detail)
        {
            var connectionString = Connect(currentShop);
            foreach (var item in detail)
            {
                SqliteHelper.ExecuteNonQuery(connectionString, CommandType.Text, "insert or replace into ALI_MSG_DETAIL(Id,ChannelId,GmtCreate,ExternId,Json) values(@Id,@ChannelId,@GmtCreate,@ExternId,@Json)",
                    new SQLiteParameter("@Id", item.Id), new SQLiteParameter("@ChannelId", item.ChannelId), new SQLiteParameter("@GmtCreate", item.GmtCreate),
                    new SQLiteParameter("@ExternId", item.ExternId), new SQLiteParameter("@Json", JsonConvert.SerializeObject(item)));
            }
        }

        public MsgRelationResult[] QueryMessageRelation(OnlineShop currentShop)
        {
            var result = new List<MsgRelationResult>();
            // Newest channel first by MessageTime.
            foreach (DataRow row in SqliteHelper.ExecuteDataTable(Connect(currentShop), CommandType.Text, "select Json from ALI_MSG_RELATION order by MessageTime desc").Rows)
            {
                var item = JsonConvert.DeserializeObject<MsgRelationResult>(row[0].ToString());
                // The shop passed in replaces whatever the Json gave CurrentShop.
                item.CurrentShop = currentShop;
                result.Add(item);
            }
            return result.ToArray();
        }

        public MsgDetailResult[] QueryMessageDetail(OnlineShop currentShop, string channelId)
        {
            var result = new List<MsgDetailResult>();
            // Oldest message first within the channel; a channelId with no rows gives an empty
            // array.
            foreach (DataRow row in SqliteHelper.ExecuteDataTable(Connect(currentShop), CommandType.Text, "select Json from ALI_MSG_DETAIL where ChannelId=@ChannelId order by GmtCreate",
                new SQLiteParameter("@ChannelId", channelId)).Rows)
            {
                var item = JsonConvert.DeserializeObject<MsgDetailResult>(row[0].ToString());
                item.CurrentShop = currentShop;
                result.Add(item);
            }
            return result.ToArray();
        }

        public int QueryOrderMessageCount(OnlineShop currentShop, long orderId)
        {
            // Counts stored message rows whose ExternId equals the order id; an order with none
            // gives 0.
            return Convert.ToInt32(SqliteHelper.ExecuteScalar(Connect(currentShop), CommandType.Text, "select count(*) from ALI_MSG_DETAIL where ExternId=@ExternId",
                new SQLiteParameter("@ExternId", orderId)));
        }

        public DateTime? QueryMessageMaxTime(OnlineShop currentShop)
        {
            var value = SqliteHelper.ExecuteScalar(Connect(currentShop), CommandType.Text, "select max(MessageTime) from ALI_MSG_RELATION");
            // max over no rows gives NULL, which arrives as DBNull. Without this check,
            // Convert.ToDateTime would throw on an empty table; here it returns null instead.
            return value == null || value == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(value);
        }
    }
}
