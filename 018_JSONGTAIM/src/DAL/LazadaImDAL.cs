/*
 * Keeps Lazada chat sessions, their messages, orders and sync bookmarks in a local SQLite
 * database. The static constructor creates the folder and runs the embedded schema script before
 * any instance method can touch the tables. Each public method opens its own connection from
 * DatabaseInfo.MessageDB.ConnectionString. Writes run inside a transaction that commits the whole
 * batch or rolls it back and rethrows. SaveSession writes each session row and then that session's
 * messages through SaveMessage on the same transaction, while GetSessionInfos reads both tables in
 * one batch and rebuilds the object graph with getSession and getMessage. Orders are stored as a
 * JSON copy of the whole OrderInfo and deserialized on read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JSON.GTA.Entity;
using System.Data.SQLite;
using JSON.GTA.ControlLibrary;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.Data;

namespace JSON.GTA.IM.DAL
{
    /// <summary>
    /// Instances hold no fields, so any number can be created; all state lives in the database
    /// file.
    /// </summary>
    public class LazadaImDAL
    {
        /// <summary>
        /// Creates the database's folder and its tables (MessageSchema.sql) once per run.
        /// </summary>
        static LazadaImDAL()
        {
            // CreateDirectory does nothing if the folder already exists, and opening the
            // connection below fails if the folder is missing.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(DatabaseInfo.MessageDB.FilePath));
            // The schema is looked up by its exact manifest resource name. If that name does not
            // match, GetManifestResourceStream returns null and the StreamReader constructor
            // throws. Because this happens in a static constructor, every later use of the class
            // then fails with TypeInitializationException.
            using (var reader = new System.IO.StreamReader(typeof(LazadaImDAL).Assembly.GetManifestResourceStream("JSON.GTA.IM.DAL.MessageSchema.sql")))
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.MessageDB.ConnectionString))
            {
                conn.Open();
                // The whole script is one command text. It runs in every process against an
                // existing file, so a statement that fails when the tables already exist would
                // stop the type from initializing.
                using (SQLiteCommand command = new SQLiteCommand(reader.ReadToEnd(), conn))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Saves every session and its messages in one transaction. It returns true on success. On
        /// any failure it rolls back all rows written so far and rethrows, so it never returns
        /// false.
        /// </summary>
        public bool SaveSession(List<Model.SessionInfo> sessions)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.MessageDB.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    try
                    {
                        // REPLACE deletes the old row and inserts a new one. Any column left out
                        // of this list goes back to its default, so SessionRank is read from the
                        // old row first, and a resync keeps a rank that was saved earlier.
                        string sql = "REPLACE into LazadaSession(sessionId,shopId,unreadCount,toPosition,selfPosition,siteId,content,title,headUrl,lastMessageId,lastMessageTime,buyerId,tags,SessionRank) values(@sessionId,@shopId,@unreadCount,@toPosition,@selfPosition,@siteId,@content,@title,@headUrl,@lastMessageId,@lastMessageTime,@buyerId,@tags,(select SessionRank from LazadaSession where sessionId=@sessionId))";
                        // Each session is written before its messages, and both use the same
                        // transaction, so a failure in any message also undoes the session rows.
                        foreach (Model.SessionInfo s in sessions)
                        {
                            // A fresh command is built for every row, so parameters never carry
                            // over from the previous session.
                            using (SQLiteCommand command = new SQLiteCommand(sql, transaction.Connection, transaction))
                            {
                                command.Parameters.AddWithValue("@sessionId", Helper.ToSqlParamterValue(s.SessionId));
                                command.Parameters.AddWithValue("@shopId", s.ShopId);
                                command.Parameters.AddWithValue("@unreadCount", s.UnreadCount);
                                command.Parameters.AddWithValue("@toPosition", Helper.ToSqlParamterValue(s.ToPosition));
                                command.Parameters.AddWithValue("@selfPosition", Helper.ToSqlParamterValue(s.SelfPosition));
                                command.Parameters.AddWithValue("@siteId", Helper.ToSqlParamterValue(s.SiteId));
                                command.Parameters.AddWithValue("@content", Helper.ToSqlParamterValue(s.Summary));
                                command.Parameters.AddWithValue("@title", Helper.ToSqlParamterValue(s.Title));
                                command.Parameters.AddWithValue("@headUrl", Helper.ToSqlParamterValue(s.HeadUrl));
                                command.Parameters.AddWithValue("@lastMessageId", Helper.ToSqlParamterValue(s.LastMessageId));
                                command.Parameters.AddWithValue("@lastMessageTime", Helper.ToSqlParamterValue(s.LastMessageTime));
                                command.Parameters.AddWithValue("@buyerId", Helper.ToSqlParamterValue(s.BuyerId));
                                // Tags are stored as one comma-joined string that getSession
                                // splits again. For example, ["vip","new"] becomes "vip,new". A
                                // tag that contains a comma comes back as two tags. A null Tags
                                // makes String.Join throw, which rolls back the whole batch.
                                command.Parameters.AddWithValue("@tags", String.Join(",", s.Tags));
                                command.CommandType = CommandType.Text;
                                command.ExecuteNonQuery();
                            }

                            // A null Messages collection makes SaveMessage's foreach throw, which
                            // rolls back every session in this call.
                            SaveMessage(s.Messages, transaction);
                        }

                        // Commit happens only after all sessions and messages are written, so
                        // readers see either the whole batch or none of it.
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // The rollback runs before the bare throw, so the caller gets the original
                        // exception and stack with no partial data left behind.
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }


        /// <summary>
        /// Writes the messages on the caller's connection and transaction and never commits. The
        /// caller owns both and decides whether the rows persist.
        /// </summary>
        private void SaveMessage(ObservableCollection<Model.MessageInfo> messages, SQLiteTransaction transaction)
        {
            // REPLACE overwrites a row that collides on a unique key, so saving a message again
            // replaces its content, status and other columns in full.
            string sql = "REPLACE into LazadaMessage(messageId,sessionId,shopId,content,fromAccountId,fromAccountType,sendTime,templateId,toAccountId,toAccountType,msgType,siteId,processMsg,autoReply,msgStatus) values(@messageId,@sessionId,@shopId,@content,@fromAccountId,@fromAccountType,@sendTime,@templateId,@toAccountId,@toAccountType,@msgType,@siteId,@processMsg,@autoReply,@msgStatus)";
            foreach (Model.MessageInfo message in messages)
            {
                using (SQLiteCommand command = new SQLiteCommand(sql, transaction.Connection, transaction))
                {
                    command.Parameters.AddWithValue("@messageId", Helper.ToSqlParamterValue(message.MessageId));
                    command.Parameters.AddWithValue("@sessionId", Helper.ToSqlParamterValue(message.SessionId));
                    command.Parameters.AddWithValue("@shopId", message.ShopId);
                    // Content is stored as JSON text. getMessage rebuilds it with
                    // MessageContent.CreateInstance, which also needs the template, sender type,
                    // time, status and ids.
                    command.Parameters.AddWithValue("@content", JsonConvert.SerializeObject(message.Content));
                    command.Parameters.AddWithValue("@fromAccountId", Helper.ToSqlParamterValue(message.FromAccountId));
                    // Enum values go in as-is and are read back through ToEmun in getMessage.
                    command.Parameters.AddWithValue("@fromAccountType", message.FromAccountType);
                    command.Parameters.AddWithValue("@sendTime", message.SendTime);
                    command.Parameters.AddWithValue("@templateId", message.TemplateId);
                    command.Parameters.AddWithValue("@toAccountId", Helper.ToSqlParamterValue(message.ToAccountId));
                    command.Parameters.AddWithValue("@toAccountType", message.ToAccountType);
                    command.Parameters.AddWithValue("@msgType", message.Type);
                    command.Parameters.AddWithValue("@siteId", Helper.ToSqlParamterValue(message.SiteId));
                    command.Parameters.AddWithValue("@processMsg", Helper.ToSqlParamterValue(message.ProcessMsg));
                    command.Parameters.AddWithValue("@autoReply", message.AutoReply);
                    command.Parameters.AddWithValue("@msgStatus", message.Status);
                    command.CommandType = CommandType.Text;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Loads the sessions of the given shops with their messages attached. Sessions are ordered
        /// newest LastMessageTime first, and each session's messages are ordered oldest first.
        /// </summary>
        public List<Model.SessionInfo> GetSessionInfos(List<int> shopId)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.MessageDB.ConnectionString))
            {
                conn.Open();
                using (SQLiteCommand command = conn.CreateCommand())
                {
                    try
                    {
                        StringBuilder sqlSession = new StringBuilder();
                        // The shop ids are ints, joined into the IN list. For example, [3,7] gives
                        // "in(3,7)".
                        sqlSession.Append(String.Concat("select * from LazadaSession where shopid in(", String.Join( ",", shopId), ");"));
                        // Both SELECTs go in one batch. The code relies on the DataSet returning
                        // sessions as Tables[0] and messages as Tables[1], in statement order.
                        sqlSession.Append(String.Concat("select * from LazadaMessage where shopid in(", String.Join(",", shopId), ");"));

                        // Messages for all listed shops are loaded once and then filtered per
                        // session in getSession, instead of running one query per session.
                        using (DataSet dataSet = Helper.GetDataSet(sqlSession.ToString(), command, null, CommandType.Text))
                        {
                            using (DataTable sesstioDt = dataSet.Tables[0])
                            {
                                using (DataTable messageDt = dataSet.Tables[1])
                                {
                                    List<Model.SessionInfo> sessions = new List<Model.SessionInfo>();
                                    foreach (DataRow row in sesstioDt.Rows)
                                    {
                                        sessions.Add(getSession(row, messageDt));
                                    }

                                    // OrderByDescending is stable, so sessions with equal
                                    // LastMessageTime keep the order in which the rows were read.
                                    return sessions.OrderByDescending(s => s.LastMessageTime).ToList();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Copies one LazadaSession row into a SessionInfo and attaches that session's messages
        /// from messageTable. Date columns go through the ToDateTime extension, and UnreadCount
        /// falls back to 0 through ToInt32(0).
        /// </summary>
        private Model.SessionInfo getSession(DataRow row, DataTable messageTable)
        {
            Model.SessionInfo session = new Model.SessionInfo();
            if (row["ShopId"].ToString() != null)
            {
                session.ShopId = Convert.ToInt32(row["ShopId"]);
            }
            if (row["SessionId"].ToString() != null)
            {
                session.SessionId = row["SessionId"].ToString();
            }
            if (row["SelfPosition"].ToString() != null)
            {
                session.SelfPosition = row["SelfPosition"].ToDateTime();
            }
            if (row["SiteId"].ToString() != null)
            {
                session.SiteId = row["SiteId"].ToString();
            }
            if (row["content"].ToString() != null)
            {
                session.Summary = row["content"].ToString();
            }
            if (row["Tags"].ToString() != null)
            {
                // Splitting an empty string yields one empty element, so a session saved with no
                // tags reloads with Tags = [""].
                session.Tags = row["Tags"].ToString().Split(',');
            }
            if (row["Title"].ToString() != null)
            {
                session.Title = row["Title"].ToString();
            }
            if (row["ToPosition"].ToString() != null)
            {
                session.ToPosition = row["ToPosition"].ToDateTime();
            }
            if (row["UnreadCount"].ToString() != null)
            {
                session.UnreadCount = row["UnreadCount"].ToInt32(0);
            }
            if (row["BuyerId"].ToString() != null)
            {
                session.BuyerId = row["BuyerId"].ToString();
            }
            if (row["HeadUrl"].ToString() != null)
            {
                session.HeadUrl = row["HeadUrl"].ToString();
            }
            if (row["LastMessageId"].ToString() != null)
            {
                session.LastMessageId = row["LastMessageId"].ToString();
            }
            if (row["LastMessageTime"].ToString() != null)
            {
                session.LastMessageTime = row["LastMessageTime"].ToDateTime();
            }
            // SessionRank is the only column also checked against DBNull. It is null for a new
            // session, because SaveSession's subselect finds no earlier row, and also after
            // SaveMsgRank clears it. Such sessions keep the rank a new SessionInfo starts with.
            if (row["SessionRank"].ToString() != null && row["SessionRank"] != DBNull.Value)
            {
                session.SessionRank = row["SessionRank"].ToEmun<JSON.GTA.IM.Model.MsgRank>(Model.MsgRank.White);
            }

            //加载会话的消息
            if (!string.IsNullOrWhiteSpace(session.SessionId))
            {
                // Sessions with a blank SessionId skip this block and leave Messages unassigned.
                List<Model.MessageInfo> messages = new List<Model.MessageInfo>();

                // DataTable.Select takes a filter expression, not SQL parameters, so single quotes
                // are doubled inside the literal. For example, a'b becomes 'a''b'.
                DataRow[] rows = messageTable.Select("SessionId = '" + session.SessionId.Replace("'", "''") + "' ");
                foreach (DataRow r in rows)
                {
                    messages.Add(getMessage(r));
                }

                // Messages are ordered by SendTime ascending, so the oldest message comes first in
                // the collection.
                session.Messages = new ObservableCollection<Model.MessageInfo>(messages.OrderBy(s => s.SendTime));
            }
            return session;
        }

        /// <summary>
        /// Copies one LazadaMessage row into a MessageInfo. Content must be built last, because
        /// CreateInstance reads TemplateId, FromAccountType, SendTime, Status, MessageId, SessionId
        /// and ShopId, which the earlier steps fill in.
        /// </summary>
        private Model.MessageInfo getMessage(DataRow row)
        {
            Model.MessageInfo message = new Model.MessageInfo();
            if (row["ShopId"].ToString() != null)
            {
                // Convert.ToInt32 throws InvalidCastException on DBNull, so a row with a null
                // ShopId stops the whole GetSessionInfos call.
                message.ShopId = Convert.ToInt32(row["ShopId"]);
            }
            if (row["SessionId"].ToString() != null)
            {
                message.SessionId = row["SessionId"].ToString();
            }
            if (row["MessageId"].ToString() != null)
            {
                message.MessageId = row["MessageId"].ToString();
            }
            if (row["SiteId"].ToString() != null)
            {
                message.SiteId = row["SiteId"].ToString();
            }
            if (row["TemplateId"].ToString() != null)
            {
                message.TemplateId = row["TemplateId"].ToEmun<JSON.GTA.IM.Model.MessageTemplate>(JSON.GTA.IM.Model.MessageTemplate.Txt);
            }
            if (row["AutoReply"].ToString() != null)
            {
                message.AutoReply = row["AutoReply"].ToBoolean(false);
            }
            if (row["FromAccountId"].ToString() != null)
            {
                message.FromAccountId = row["FromAccountId"].ToString();
            }
            if (row["FromAccountType"].ToString() != null)
            {
                message.FromAccountType = row["FromAccountType"].ToEmun<JSON.GTA.IM.Model.AccountType>(Model.AccountType.buyer);
            }
            if (row["ProcessMsg"].ToString() != null)
            {
                message.ProcessMsg = row["ProcessMsg"].ToString();
            }
            if (row["SendTime"].ToString() != null)
            {
                // Unlike the session dates, which use the parameterless ToDateTime, this call
                // receives DateTime.Now as its argument.
                message.SendTime = row["SendTime"].ToDateTime(DateTime.Now);
            }
            if (row["msgStatus"].ToString() != null)
            {
                message.Status = row["msgStatus"].ToEmun<JSON.GTA.IM.Model.MessageStatus>(default(JSON.GTA.IM.Model.MessageStatus));
            }
            if (row["ToAccountId"].ToString() != null)
            {
                message.ToAccountId = row["ToAccountId"].ToString();
            }
            if (row["ToAccountType"].ToString() != null)
            {
                message.ToAccountType = row["ToAccountType"].ToEmun<JSON.GTA.IM.Model.AccountType>(Model.AccountType.buyer);
            }
            if (row["msgType"].ToString() != null)
            {
                message.Type = row["msgType"].ToEmun<JSON.GTA.IM.Model.MessageType>(Model.MessageType.userSend);
            }
            if (row["Content"].ToString() != null)
            {
                // The JSON written by SaveMessage is turned back into a MessageContent here,
                // together with the fields already read above.
                message.Content = JSON.GTA.IM.Model.MessageContent.CreateInstance(row["Content"].ToString(), message.TemplateId, message.FromAccountType,
                    message.SendTime, message.Status,message.MessageId, message.SessionId,message.ShopId);
            }
            return message;
        }

        /// <summary>
        /// Sets UnreadCount by SessionId alone, without a transaction, as a single statement. It
        /// returns false when no session row matched and true when at least one did.
        /// </summary>
        public bool UpdateSessionReadCount(string sessionId, int unreadCount)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.MessageDB.ConnectionString))
            {
                conn.Open();
                try
                {
                    using (SQLiteCommand command = new SQLiteCommand("update LazadaSession set UnreadCount=@UnreadCount where SessionId=@SessionId;", conn))
                    {
                        command.CommandType = CommandType.Text;
                        command.Parameters.AddWithValue("@UnreadCount", unreadCount);
                        command.Parameters.AddWithValue("@SessionId", sessionId);
                        return command.ExecuteNonQuery() > 0;
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Stores one sync bookmark. MemberId comes from AppContext.OnlineAccount rather than from
        /// maxs, so only PlatformType and MaxId are taken from the argument. REPLACE overwrites a
        /// row that collides on a unique key.
        /// </summary>
        public bool SaveMaxID(Model.MaxRecodeId maxs)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.MessageDB.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    try
                    {
                            using (SQLiteCommand command = new SQLiteCommand("REPLACE into MaxRecodeId(MemberId,PlatformType,MaxId) values(@MemberId,@PlatformType,@MaxId)", transaction.Connection, transaction))
                            {
                                command.Parameters.AddWithValue("@MemberId", AppContext.OnlineAccount.GetMemberId());
                                command.Parameters.AddWithValue("@PlatformType", maxs.PlatformType);
                                command.Parameters.AddWithValue("@MaxId", maxs.MaxId); 
                                command.CommandType = CommandType.Text;
                                command.ExecuteNonQuery();
                            }
                        

                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Returns every bookmark row of the current online member, possibly an empty list, each
        /// built through GetRecodeId.
        /// </summary>
        public List<Model.MaxRecodeId> GetMaxID()
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.MessageDB.ConnectionString))
            {
                conn.Open();
                using (SQLiteCommand command = conn.CreateCommand())
                {
                    try
                    {
                        StringBuilder sqlSession = new StringBuilder();
                        // The member id is formatted straight into the SQL text rather than passed
                        // as a parameter.
                        sqlSession.Append(String.Format("select * from MaxRecodeId where MemberId ={0};", AppContext.OnlineAccount.GetMemberId()));

                        using (DataSet dataSet = Helper.GetDataSet(sqlSession.ToString(), command, null, CommandType.Text))
                        {
                            using (DataTable recodeDt = dataSet.Tables[0])
                            {
                                List<Model.MaxRecodeId> recodeList = new List<Model.MaxRecodeId>();
                                foreach (DataRow row in recodeDt.Rows)
                                {
                                    recodeList.Add(GetRecodeId(row));
                                }
                                return recodeList;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Convert.ToInt32 throws InvalidCastException on a DBNull MaxId, so such a row makes
        /// GetMaxID throw.
        /// </summary>
        private Model.MaxRecodeId GetRecodeId(DataRow row)
        {
            Model.MaxRecodeId maxId = new Model.MaxRecodeId();
            if (row["MaxId"].ToString() != null)
            {
                maxId.MaxId = Convert.ToInt32(row["MaxId"]);
            }
            if (row["PlatformType"].ToString() != null)
            {
                // PlatformType is parsed with ToEmun, which receives ShopType.Taobao as its
                // default argument.
                maxId.PlatformType = row["PlatformType"].ToEmun<JSON.GTA.API.Contract.ShopType>(JSON.GTA.API.Contract.ShopType.Taobao);
            }
            return maxId;
        }

        /// <summary>
        /// Sets or clears a session's rank. A null rank stores NULL, and a value stores the enum
        /// name, for example MsgRank.White becomes "White", which getSession parses back with
        /// ToEmun. The row must match both sessionId and shopId. If none does, nothing changes and
        /// it still returns true. SaveSession copies this column forward on every resync, so the
        /// rank survives later session saves.
        /// </summary>
        public bool SaveMsgRank(string sessionId, int shopId, Model.MsgRank? rank)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.MessageDB.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    try
                    {
                        using (SQLiteCommand command = new SQLiteCommand("update LazadaSession set SessionRank=@SessionRank where sessionId=@sessionId and shopId=@shopId;", transaction.Connection, transaction))
                        {
                            // ToString on a nullable enum that has a value gives the enum member's
                            // name.
                            command.Parameters.AddWithValue("@SessionRank", Helper.ToSqlParamterValue(rank.HasValue ? rank.ToString() : null));
                            command.Parameters.AddWithValue("@sessionId", sessionId);
                            command.Parameters.AddWithValue("@shopId", shopId);
                            command.CommandType = CommandType.Text;
                            command.ExecuteNonQuery();
                        }
                        
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }
        #region 订单信息
        /// <summary>
        /// Saves each order's full JSON in orderInfo. shopId, orderId and buyerId are also kept as
        /// their own columns so GetOrdersByBuyerId can filter without parsing JSON. All orders
        /// commit together or roll back and rethrow together.
        /// </summary>
        public bool SaveOrderInfo(List<Model.OrderInfo> orders)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.MessageDB.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    try
                    {
                        string sql = "REPLACE into LazadaOrder(shopId,orderId,buyerId,orderInfo) values(@shopId,@orderId,@buyerId,@orderInfo)";
                        foreach (Model.OrderInfo s in orders)
                        {
                            using (SQLiteCommand command = new SQLiteCommand(sql, transaction.Connection, transaction))
                            {
                                command.Parameters.AddWithValue("@shopId", s.ShopId);
                                command.Parameters.AddWithValue("@orderId", s.OrderId);
                                command.Parameters.AddWithValue("@buyerId", s.BuyerId);
                                // The whole OrderInfo is serialized, including the three fields
                                // already stored as columns, so GetOrder needs only this column.
                                command.Parameters.AddWithValue("@orderInfo", JsonConvert.SerializeObject(s));
                                command.CommandType = CommandType.Text;
                                command.ExecuteNonQuery();
                            }
                        }
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the orders of one buyer in one shop, using SQL parameters. Rows whose JSON
        /// deserializes to null are skipped, so the list may be shorter than the row count.
        /// </summary>
        public List<Model.OrderInfo> GetOrdersByBuyerId(int shopId,string buyerId)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.MessageDB.ConnectionString))
            {
                conn.Open();
                using (SQLiteCommand command = conn.CreateCommand())
                {
                    try
                    {
                        command.CommandText = "select * from LazadaOrder where shopId =@shopId and buyerId=@buyerId;";
                        command.CommandType = CommandType.Text;
                        command.Parameters.AddWithValue("@shopId", shopId);
                        command.Parameters.AddWithValue("@buyerId", buyerId);

                        using (DataTable sesstioDt = new DataTable())
                        {
                            using (SQLiteDataReader reader = command.ExecuteReader())
                            {
                                // Load reads the whole result before the reader is disposed at the
                                // end of its using block.
                                sesstioDt.Load(reader);
                            }

                            List<Model.OrderInfo> orders = new List<Model.OrderInfo>();
                            foreach (DataRow row in sesstioDt.Rows)
                            {
                               JSON.GTA.IM.Model.OrderInfo order= GetOrder(row);
                               if (order!=null)
                               {
                                   orders.Add(order);
                               }
                            }
                            return orders;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds an order only from the JSON column. A stored text of "null" deserializes to
        /// null, which GetOrdersByBuyerId then drops.
        /// </summary>
        private JSON.GTA.IM.Model.OrderInfo GetOrder(DataRow row)
        {
            JSON.GTA.IM.Model.OrderInfo order =null;
            if (row["orderInfo"].ToString() != null)
            {
                 order=JsonConvert.DeserializeObject<JSON.GTA.IM.Model.OrderInfo>(row["orderInfo"].ToString());
            }
            return order;
        }
        #endregion

        /// <summary>
        /// Records the last order update time for a shop. The single REPLACE still runs in a
        /// transaction and rolls back and rethrows on failure.
        /// </summary>
        public bool SaveShopUpdateTime(int shopId,DateTime time)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.MessageDB.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    try
                    {
                        using (SQLiteCommand command = new SQLiteCommand("REPLACE into OrderUpdateTimeRecode(shopId,updateTime) values(@shopId,@updateTime)", transaction.Connection, transaction))
                        {
                            command.Parameters.AddWithValue("@shopId", shopId);
                            command.Parameters.AddWithValue("@updateTime", time);
                            command.CommandType = CommandType.Text;
                            command.ExecuteNonQuery();
                        }
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Reads a shop's stored update time. ExecuteScalar gives null when the shop has no row,
        /// and the result is whatever the ToDateTime extension makes of that.
        /// </summary>
        public DateTime? GetShopUpdateTime(int shopId)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.MessageDB.ConnectionString))
            {
                conn.Open();
                try
                {
                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        // shopId is an int, so only its digits are formatted into the SQL text.
                        string sql = String.Format("select updateTime from OrderUpdateTimeRecode where shopId ={0};", shopId);
                        command.CommandText = sql;
                        command.CommandType = CommandType.Text;
                        return command.ExecuteScalar().ToDateTime();
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

    }
}
