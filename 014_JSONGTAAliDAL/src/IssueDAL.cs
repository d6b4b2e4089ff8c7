/*
 * Stores dispute issue records and their solution proposals in a SQLite database and reads them
 * back. SaveIssueInfo rewrites the IssueInfo row with REPLACE, then deletes and re-inserts every
 * AliIssueProcessDTO row for that IssueID, all in one transaction. GetAllIssueInfo loads the issue
 * rows of the associated shops and all process rows in one batch. It then splits the process rows
 * into buyer, seller and platform lists by their SolutionOwner column. Deletes, remark updates and
 * mark updates run their own statements, and most methods show failures through
 * StaticConfiguration.DatabaseShowMessage before rethrowing. Only SaveIssueInfo, and
 * UpdateIssueInfo through it, waits on the static DBLock; the other writers do not.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.Entity;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Threading;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Implements IIssueDAL against the database named by DatabaseInfo.IssueDB; the class keeps no
    /// instance state, and each public method works from that connection string on its own.
    /// </summary>
    public class IssueDAL : IIssueDAL
    {
        /// <summary>
        /// 数据锁屏
        /// </summary>
        public static AutoResetEvent DBLock = new AutoResetEvent(true);

        /// <summary>
        /// 更新问题单信息：问题单按 IssueID 整行重写，同保存
        /// </summary>
        public bool UpdateIssueInfo(AliIssueInfo issueInfo)
        {
            // REPLACE makes an update the same full rewrite as a first save, and the solution rows
            // are rebuilt as well. Every column, including LocalRemake and Mark, is overwritten
            // from issueInfo, so properties left unset on the object replace what was stored.
            return SaveIssueInfo(issueInfo);
        }

        /// <summary>
        /// 保存速卖通纠纷订单
        /// </summary>
        /// <param name="issue"></param>
        /// <returns></returns>
        public bool SaveIssueInfo(AliIssueInfo issue)
        {
            // DBLock is a static AutoResetEvent created signaled, so the first WaitOne passes and
            // resets it. Any other SaveIssueInfo caller, from any IssueDAL instance, blocks here
            // until the finally block calls Set, which lets exactly one waiter through.
            DBLock.WaitOne();
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.IssueDB.ConnectionString))
            {
                // The transaction comes from the BeginLockedTransaction extension, which also
                // receives DBLock. The commit happens only after the issue row and all its
                // solution rows are written, so a failure in any of them rolls back to the
                // previous stored state.
                using (SQLiteTransaction sqlTransaction = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // SetIssueInfo runs every statement on sqlTransaction, so the REPLACE, the
                        // delete of old solutions and the re-inserts form one unit.
                        SetIssueInfo(issue, sqlTransaction);
                        sqlTransaction.Commit();
                        return true;
                    }
                    catch (Exception error)
                    {
                        // On any exception the whole save is undone, the message is shown with the
                        // database file path, and the exception is rethrown. Callers therefore
                        // never get false from this method: it either returns true or throws.
                        sqlTransaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(error.Message, DatabaseInfo.IssueDB.FilePath);
                        throw error;
                    }
                    finally
                    {
                        // The finally runs after both the return and the rethrow. The connection
                        // is closed and DBLock is signaled again on every exit from the try,
                        // letting the next waiting save proceed.
                        conn.Close();
                        DBLock.Set();
                    }
                }
            }
        }

        /// <summary>
        /// 保存速卖通纠纷订单
        /// </summary>
        /// <param name="issue"></param>
        /// <returns></returns>
        private void SetIssueInfo(AliIssueInfo issue, SQLiteTransaction transaction)
        {
            //保存issue
            StringBuilder sql = new StringBuilder();
            // SQLite's REPLACE deletes any existing row that conflicts on a unique or primary key
            // and inserts the new one. Saving an issue that already exists overwrites the whole
            // row instead of merging columns.
            sql.Append("REPLACE into IssueInfo(");
            // The column list and the placeholders below must stay in the same order. Adding a
            // column means adding it here, adding its placeholder, and adding a parameter with the
            // same name.
            sql.Append(
                "IssueID,ShopID,OrderID,ChildOrderID,IssueStatus,GmtModified,GmtCreate,LimitRefundAmount,LimitRefundLocalAmount,BuyerName,BuyerID,Country,CountryName,ProductID,ProductName,ProductImageURI,ProductURI,ProductAmount,ProductQuantity,SkuCode,SkuProperties,ProductSellerOperator,ProductUnit,LotNum,ReasonChinese,ReasonEnglish,LimitRefundAmountCurrencyCode,Mark,BuyerPhone,BuyerMobile,TrackNumber,LogisticsType,AfterSaleWarranty,BuyerReturnLogisticsCompany,BuyerReturnLogisticsLpNo,SendGoodsTime,ExpiredDate,ReceiptCountry,ActualRefundAmount,LocalRemake");
            sql.Append(") values(");
            sql.Append(
                "@IssueID,@ShopID,@OrderID,@ChildOrderID,@IssueStatus,@GmtModified,@GmtCreate,@LimitRefundAmount,@LimitRefundLocalAmount,@BuyerName,@BuyerID,@Country,@CountryName,@ProductID,@ProductName,@ProductImageURI,@ProductURI,@ProductAmount,@ProductQuantity,@SkuCode,@SkuProperties,@ProductSellerOperator,@ProductUnit,@LotNum,@ReasonChinese,@ReasonEnglish,@LimitRefundAmountCurrencyCode,@Mark,@BuyerPhone,@BuyerMobile,@TrackNumber,@LogisticsType,@AfterSaleWarranty,@BuyerReturnLogisticsCompany,@BuyerReturnLogisticsLpNo,@SendGoodsTime,@ExpiredDate,@ReceiptCountry,@ActualRefundAmount,@LocalRemake");
            sql.Append(");");
            // Parameters are matched to placeholders by name, so ReceiptCountry sitting at a
            // different position here than in the column list does no harm. ShopID is read from
            // issue.CurrentShop, so an issue without a shop throws NullReferenceException here.
            // The Mark value drops every mark whose SeqId is 8, then ContractHelper.marksJion
            // joins the rest into one string; when Marks is null, the null-conditional passes null
            // to marksJion.
            SQLiteParameter[] parameters = {
                new SQLiteParameter("@IssueID",DbType.Int64) {Value = issue.IssueID },
                new SQLiteParameter("@ShopID",DbType.Int32) {Value=issue.CurrentShop.ShopId},
                new SQLiteParameter("@OrderID",DbType.Int64) {Value=issue.OrderID },
                new SQLiteParameter("@ChildOrderID",DbType.Int64) {Value=issue.ChildOrderID },
                new SQLiteParameter("@IssueStatus",DbType.String,250) {Value =issue.IssueStatus },
                new SQLiteParameter("@GmtModified",DbType.DateTime) {Value=issue.GmtModified },
                new SQLiteParameter("@GmtCreate",DbType.DateTime) {Value=issue.GmtCreate},
                new SQLiteParameter("@LimitRefundAmount",DbType.Double) {Value = issue.LimitRefundAmount },
                new SQLiteParameter("@LimitRefundLocalAmount",DbType.Double) {Value = issue.LimitRefundLocalAmount },
                new SQLiteParameter("@BuyerName",DbType.String,500) {Value = issue.BuyerName },
                new SQLiteParameter("@BuyerID",DbType.String,200) {Value=issue.BuyerID },
                new SQLiteParameter("@Country",DbType.String,5) {Value=issue.Country },
                new SQLiteParameter("@ReceiptCountry",DbType.String,5) {Value=issue.ReceiptCountry },
                new SQLiteParameter("@CountryName",DbType.String,200) {Value=issue.CountryName },
                new SQLiteParameter("@ProductID",DbType.Int64) {Value=issue.ProductID },
                new SQLiteParameter("@ProductName",DbType.String,150) {Value=issue.ProductName },
                new SQLiteParameter("@ProductImageURI",DbType.String,500) {Value=issue.ProductImageURI },
                new SQLiteParameter("@ProductURI",DbType.String,500) {Value=issue.ProductURI },
                new SQLiteParameter("@ProductAmount",DbType.Double) {Value = issue.ProductAmount },
                new SQLiteParameter("@ProductQuantity",DbType.Int32) {Value = issue.ProductQuantity },
                new SQLiteParameter("@SkuCode",DbType.String,225) {Value=issue.SkuCode },
                new SQLiteParameter("@SkuProperties",DbType.String,500) {Value=issue.SkuProperties },
                new SQLiteParameter("@ProductSellerOperator",DbType.String,225) {Value=issue.ProductSellerOperator },
                new SQLiteParameter("@ProductUnit",DbType.String,30) {Value = issue.ProductUnit },
                new SQLiteParameter("@LotNum",DbType.Int32) {Value = issue.LotNum },
                new SQLiteParameter("@ReasonChinese",DbType.String,500) {Value=issue.ReasonChinese },
                new SQLiteParameter("@ReasonEnglish",DbType.String,500) {Value=issue.ReasonEnglish },
                new SQLiteParameter("@LimitRefundAmountCurrencyCode",DbType.String,500) {Value=issue.LimitRefundAmountCurrencyCode },
                new SQLiteParameter("@Mark",DbType.String) {Value = ContractHelper.marksJion(issue.Marks?.Where(m=>m.SeqId!=8).ToArray()) },
                new SQLiteParameter("@BuyerPhone",DbType.String,128) {Value=issue.BuyerPhone },
                new SQLiteParameter("@BuyerMobile",DbType.String,128) {Value=issue.BuyerMobile },
                new SQLiteParameter("@TrackNumber",DbType.String,128) {Value=issue.TrackNumber },
                new SQLiteParameter("@LogisticsType",DbType.String,225) {Value=issue.LogisticsType },
                new SQLiteParameter("@BuyerReturnLogisticsCompany",DbType.String,128) {Value=issue.BuyerReturnLogisticsCompany },
                new SQLiteParameter("@BuyerReturnLogisticsLpNo",DbType.String,128) {Value=issue.BuyerReturnLogisticsLpNo },
                 new SQLiteParameter("@AfterSaleWarranty",DbType.Boolean) {Value=issue.AfterSaleWarranty},
                 new SQLiteParameter("@SendGoodsTime",DbType.DateTime) {Value=issue.SendGoodsTime},
                 new SQLiteParameter("@ExpiredDate",DbType.DateTime) {Value=issue.ExpiredDate},
                 new SQLiteParameter("@ActualRefundAmount",DbType.Double){Value=issue.ActualRefundAmount},
                 new SQLiteParameter("@LocalRemake",DbType.String,1024){Value=issue.LocalRemake}
            };
            // Solutions are touched only when the helper reports that the REPLACE affected at
            // least one row. With zero, the old solution rows stay as they were.
            int result = SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, sql.ToString(), parameters);
            //issue保存成功，保存解决方案
            if (result > 0)
            {
                //删除以前全部解决方案
                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text,
                    string.Format("delete from AliIssueProcessDTO where IssueID={0};",
                        issue.IssueID));
                //重新插入解决方案
                foreach (AliIssueProcessDTO processInfo in issue.BuyerSolutionList)
                {
                    // Deleting first and then re-inserting means that solutions absent from the
                    // object disappear from the table. Each row's IssueID comes from processInfo
                    // itself, so it must equal issue.IssueID, or the row lands under another issue
                    // and is missed both by the delete and by GetProcessInfos. All three lists
                    // must be non-null, since foreach over null throws and rolls back the whole
                    // save.
                    SetIssueProcessDTO(processInfo, transaction);
                }

                // Seller and platform solutions go into the same table as buyer ones. On reading,
                // they are separated by the SolutionOwner value each DTO carries, not by the list
                // it came from.
                foreach (AliIssueProcessDTO processInfo in issue.SellerSolutionList)
                {
                    SetIssueProcessDTO(processInfo, transaction);
                }
                foreach (AliIssueProcessDTO processInfo in issue.PlatformSolutionList)
                {
                    SetIssueProcessDTO(processInfo, transaction);
                }
            }
        }

        /// <summary>
        /// 保存AliIssueProcessDTO对象
        /// </summary>
        /// <param name="issueProcess"></param>
        private void SetIssueProcessDTO(AliIssueProcessDTO issueProcess, SQLiteTransaction transaction)
        {
            // Writes one solution row inside the caller's transaction. It is only called after the
            // issue's old rows were deleted, and REPLACE still overwrites any other row with a
            // conflicting key.
            StringBuilder sql = new StringBuilder();
            sql.Append("REPLACE into AliIssueProcessDTO (");
            sql.Append(
                "ProcessID,IssueID,GmtCreate,GmtModified,Version,BuyerAliid,SellerAliid,OrderId,RefundMoney,RefundMoneyPost,IsDefault,SolutionOwner,Content,LogisticsFeeBearRole,SolutionType,ReachedTime,Status,ReachedType,BuyerAcceptTime,SellerAcceptTime,LogisticsFeeAmount,LogisticsFeeAmountCurrency");
            sql.Append(") values(");
            sql.Append(
                "@ProcessID,@IssueID,@GmtCreate,@GmtModified,@Version,@BuyerAliid,@SellerAliid,@OrderId,@RefundMoney,@RefundMoneyPost,@IsDefault,@SolutionOwner,@Content,@LogisticsFeeBearRole,@SolutionType,@ReachedTime,@Status,@ReachedType,@BuyerAcceptTime,@SellerAcceptTime,@LogisticsFeeAmount,@LogisticsFeeAmountCurrency");
            sql.Append(");");

            // The money objects are stored as JSON text, and a null amount is stored as an empty
            // string rather than NULL. GetProcessInfo turns the text back into objects through
            // StringToAliIssueMoney.
            string refundMoney = ((issueProcess.RefundMoney != null)
                ? SerializeHelper.Serialize(issueProcess.RefundMoney, SerializeType.Json)
                : "");
            string refundMoneyPost = ((issueProcess.RefundMoneyPost != null)
                ? SerializeHelper.Serialize(issueProcess.RefundMoneyPost, SerializeType.Json)
                : "");

            // Version is bound as Int64 but read back with Convert.ToInt32, so stored versions
            // must fit in Int32. LogisticsFeeAmount is bound and read as Int64, so the fee is kept
            // as a whole number.
            SQLiteParameter[] parameters = {
                new SQLiteParameter("@ProcessID",DbType.Int64) {Value = issueProcess.Id },
                new SQLiteParameter("@IssueID",DbType.Int64) {Value=issueProcess.IssueID },
                new SQLiteParameter("@GmtCreate",DbType.DateTime) {Value=issueProcess.GmtCreate },
                new SQLiteParameter("@GmtModified",DbType.DateTime) {Value=issueProcess.GmtModified },
                new SQLiteParameter("@Version",DbType.Int64) {Value =issueProcess.Version },
                new SQLiteParameter("@BuyerAliid",DbType.Int64) {Value=issueProcess.BuyerAliid },
                new SQLiteParameter("@SellerAliid",DbType.Int64) {Value =issueProcess.SellerAliid },
                new SQLiteParameter("@OrderId",DbType.Int64) {Value = issueProcess.OrderId },
                new SQLiteParameter("@RefundMoney",DbType.String) {Value = refundMoney},
                new SQLiteParameter("@RefundMoneyPost",DbType.String) {Value = refundMoneyPost},
                new SQLiteParameter("@IsDefault",DbType.Boolean) {Value = issueProcess.IsDefault },
                new SQLiteParameter("@SolutionOwner",DbType.String,250) {Value = issueProcess.SolutionOwner },
                new SQLiteParameter("@Content",DbType.String,1000) {Value=issueProcess.Content },
                new SQLiteParameter("@LogisticsFeeBearRole",DbType.String,100) {Value=issueProcess.LogisticsFeeBearRole },
                new SQLiteParameter("@SolutionType",DbType.String,100) {Value=issueProcess.SolutionType },
                new SQLiteParameter("@ReachedTime",DbType.DateTime) {Value=issueProcess.ReachedTime },
                new SQLiteParameter("@Status",DbType.String,100) {Value=issueProcess.Status},
                new SQLiteParameter("@ReachedType",DbType.String,100) {Value=issueProcess.ReachedType },
                new SQLiteParameter("@BuyerAcceptTime",DbType.DateTime) {Value=issueProcess.BuyerAcceptTime },
                new SQLiteParameter("@SellerAcceptTime",DbType.DateTime) {Value=issueProcess.SellerAcceptTime },
                new SQLiteParameter("@LogisticsFeeAmount",DbType.Int64) {Value=issueProcess.LogisticsFeeAmount },
                new SQLiteParameter("@LogisticsFeeAmountCurrency",DbType.String,30) {Value=issueProcess.LogisticsFeeAmountCurrency },

            };

            // An exception here propagates to SaveIssueInfo, which rolls back the issue row
            // together with every solution written so far.
            SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, sql.ToString(), parameters);
        }

        /// <summary>
        /// 获取所有纠纷订单信息
        /// </summary>
        /// <returns></returns>
        public AliIssueInfo[] GetAllIssueInfo(MemberMark[] marks)
        {
            // Errors are shown with the database path and rethrown, so a failed load never returns
            // a partial array.
            try
            {
                //获取当前速卖通店铺的订单
                StringBuilder sql = new StringBuilder();
                // Only issues of shops in AppContext.AssociatedShops are selected; for example,
                // shops 3 and 7 give "where ShopID in(3,7)". The second statement loads every
                // solution row regardless of shop. The two result sets arrive as Tables[0] and
                // Tables[1].
                var shopIDs = AppContext.AssociatedShops.Select(s => s.ShopId).ToArray();
                sql.AppendFormat("select * from IssueInfo where ShopID in({0});", string.Join(",", shopIDs));
                sql.Append("select * from AliIssueProcessDTO;");
                IList<AliIssueInfo> issues = new List<AliIssueInfo>();
                using (DataSet dataSet = SqliteHelper.ExecuteDataSet(DatabaseInfo.IssueDB.ConnectionString,
                    CommandType.Text, sql.ToString()))
                {
                    using (DataTable table = dataSet.Tables[0])
                    {
                        using (DataTable processTable = dataSet.Tables[1])
                        {
                            foreach (DataRow dr in table.Rows)
                            {
                                // A row whose ShopID does not resolve through AppContext.FindShop
                                // is skipped, so the result can be shorter than the row count.
                                var shop = AppContext.FindShop(Convert.ToInt64(dr["ShopID"]));
                                if (shop != null)
                                {
                                    // The whole process table is handed to each issue, which
                                    // filters it in memory, so no further query runs per issue.
                                    issues.Add(GetIssue(shop, dr, processTable, marks));
                                }
                            }
                        }
                    }
                }
                return issues.ToArray();
            }
            catch (Exception error)
            {
                StaticConfiguration.DatabaseShowMessage(error.Message, DatabaseInfo.IssueDB.FilePath);
                throw error;
            }
        }

        /// <summary>
        /// 获取纠纷订单信息
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private AliIssueInfo GetIssue(OnlineShop currentShop, DataRow dr, DataTable processTable, MemberMark[] marks)
        {
            // Convert throws on DBNull for the unguarded numeric and date columns, so those
            // columns must be filled in every stored row. String columns read through ToString
            // become "" when NULL, because DBNull.ToString returns an empty string.
            AliIssueInfo issue = new AliIssueInfo(currentShop);
            issue.IssueID = Convert.ToInt64(dr["IssueID"]);
            issue.OrderID = Convert.ToInt64(dr["OrderID"]);
            issue.ChildOrderID = Convert.ToInt64(dr["ChildOrderID"]);
            // Enum.Parse accepts a member name or its numeric text. It throws ArgumentException
            // for anything else, including an empty or NULL cell.
            issue.IssueStatus = (AliIssueStatusEnum)Enum.Parse(typeof(AliIssueStatusEnum), dr["IssueStatus"].ToString());
            issue.GmtModified = Convert.ToDateTime(dr["GmtModified"]);
            issue.GmtCreate = Convert.ToDateTime(dr["GmtCreate"]);
            // Only these two dates and ActualRefundAmount tolerate missing values. When a value is
            // skipped, the property keeps whatever the AliIssueInfo constructor set.
            if (dr["SendGoodsTime"] != DBNull.Value)
                issue.SendGoodsTime = Convert.ToDateTime(dr["SendGoodsTime"]);
            if (dr["ExpiredDate"] != DBNull.Value)
                issue.ExpiredDate = Convert.ToDateTime(dr["ExpiredDate"]);
            issue.LimitRefundAmount = Convert.ToDouble(dr["LimitRefundAmount"]);
            issue.LimitRefundLocalAmount = Convert.ToDouble(dr["LimitRefundLocalAmount"]);
            issue.LimitRefundAmountCurrencyCode = dr["LimitRefundAmountCurrencyCode"].ToString();
            issue.BuyerName = dr["BuyerName"].ToString();
            issue.BuyerID = dr["BuyerID"].ToString();
            issue.ReceiptCountry = dr["ReceiptCountry"].ToString();
            issue.Country = dr["Country"].ToString();
            issue.CountryName = dr["CountryName"].ToString();
            issue.ProductID = Convert.ToInt64(dr["ProductID"]);
            issue.ProductName = dr["ProductName"].ToString();
            issue.ProductImageURI = dr["ProductImageURI"].ToString();
            issue.ProductURI = dr["ProductURI"].ToString();
            issue.ProductAmount = Convert.ToDouble(dr["ProductAmount"]);
            issue.ProductQuantity = Convert.ToInt32(dr["ProductQuantity"]);
            issue.SkuCode = dr["SkuCode"].ToString();
            issue.SkuProperties = dr["SkuProperties"].ToString();
            issue.ProductSellerOperator = dr["ProductSellerOperator"].ToString();
            issue.ProductUnit = dr["ProductUnit"].ToString();
            issue.LotNum = Convert.ToInt32(dr["LotNum"]);
            issue.ReasonChinese = dr["ReasonChinese"].ToString();
            issue.ReasonEnglish = dr["ReasonEnglish"].ToString();
            issue.BuyerPhone = dr["BuyerPhone"].ToString();
            issue.BuyerMobile = dr["BuyerMobile"].ToString();
            issue.TrackNumber = dr["TrackNumber"].ToString();
            issue.LogisticsType = dr["LogisticsType"].ToString();
            issue.AfterSaleWarranty = dr["AfterSaleWarranty"].ToBoolean();
            issue.BuyerReturnLogisticsCompany = dr["BuyerReturnLogisticsCompany"].ToString();
            issue.BuyerReturnLogisticsLpNo = dr["BuyerReturnLogisticsLpNo"].ToString();
            if (dr["ActualRefundAmount"] != DBNull.Value && dr["ActualRefundAmount"].ToString() != "")
                issue.ActualRefundAmount = Convert.ToDouble(dr["ActualRefundAmount"]);

            // Marks are rebuilt only when the stored text is non-blank and a marks array is
            // supplied. With marks null, issue.Marks keeps its constructed value even if the row
            // has stored marks.
            if (!String.IsNullOrWhiteSpace(dr["Mark"].ToString()) && marks != null)
            {
                string stringMark = dr["Mark"].ToString();
                issue.Marks = new MarkCollection(ContractHelper.GetMarks(stringMark, marks));
            }

            // Solutions are loaded only for positive IssueIDs; otherwise the lists stay as the
            // constructor made them. Owner Buyer fills the buyer list, Aliexpress the platform
            // list, and Seller the seller list.
            if (issue.IssueID > 0)
            {
                //处理方案情况
                issue.BuyerSolutionList = GetProcessInfos(processTable, issue, MenberType.Buyer);
                issue.PlatformSolutionList = GetProcessInfos(processTable, issue, MenberType.Aliexpress);
                issue.SellerSolutionList = GetProcessInfos(processTable, issue, MenberType.Seller);
            }
            issue.LocalRemake = dr["LocalRemake"].ToString();
            return issue;
        }

        /// <summary>
        /// Picks the rows of one issue and one owner with DataTable.Select. The enum is formatted
        /// by name: IssueID 123 with MenberType.Seller gives "IssueID=123 And
        /// SolutionOwner='Seller'", so SolutionOwner must be stored as that name for a row to
        /// match.
        /// </summary>
        private AliIssueProcessDTO[] GetProcessInfos(DataTable processTable, AliIssueInfo issueInfo, MenberType solutionOwner)
        {
            IList<AliIssueProcessDTO> processDTOs = new List<AliIssueProcessDTO>();
            DataRow[] drs = processTable.Select(String.Format("IssueID={0} And SolutionOwner='{1}'",
                issueInfo.IssueID, solutionOwner));
            foreach (DataRow r in drs)
            {
                processDTOs.Add(GetProcessInfo(r, issueInfo));
            }
            return processDTOs.ToArray();
        }

        /// <summary>
        /// 获取AliIssueProcessDTO对象
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private AliIssueProcessDTO GetProcessInfo(DataRow dr, AliIssueInfo issueInfo)
        {
            // Each date is guarded by a text check, which is false for DBNull because its ToString
            // is "". The check is followed by a direct cast that throws InvalidCastException if
            // the cell is not a DateTime.
            AliIssueProcessDTO issueProcess = new AliIssueProcessDTO(issueInfo);
            issueProcess.Id = Convert.ToInt64(dr["ProcessID"]);
            issueProcess.IssueID = Convert.ToInt64(dr["IssueID"]);
            if (dr["GmtCreate"].ToString() != "")
                issueProcess.GmtCreate = (DateTime)dr["GmtCreate"];
            if (dr["GmtModified"].ToString() != "")
                issueProcess.GmtModified = (DateTime)dr["GmtModified"];
            issueProcess.Version = Convert.ToInt32(dr["Version"]);
            issueProcess.BuyerAliid = Convert.ToInt64(dr["BuyerAliid"]);
            issueProcess.SellerAliid = Convert.ToInt64(dr["SellerAliid"]);
            issueProcess.OrderId = Convert.ToInt64(dr["OrderId"]);
            // A DataRow cell holds DBNull rather than null when empty, so this condition holds for
            // every row. An empty cell then reaches StringToAliIssueMoney as "".
            if (dr["RefundMoney"] != null)
            {
                issueProcess.RefundMoney = StringToAliIssueMoney(dr["RefundMoney"].ToString());
            }
            if (dr["RefundMoneyPost"] != DBNull.Value)
            {
                issueProcess.RefundMoneyPost = StringToAliIssueMoney(dr["RefundMoneyPost"].ToString());
            }
            // Convert.ToBoolean on text accepts only "True" or "False" in any case. A stored value
            // that reads back as "1" or "" throws FormatException.
            issueProcess.IsDefault = Convert.ToBoolean(dr["IsDefault"].ToString());
            issueProcess.Content = dr["Content"].ToString();
            // For rows reached through GetProcessInfos, the filter already required a matching
            // name, so this parse yields the owner that was searched for.
            if (dr["SolutionOwner"] != DBNull.Value)
                issueProcess.SolutionOwner = (MenberType)Enum.Parse(typeof(MenberType), dr["SolutionOwner"].ToString());
            issueProcess.Content = dr["Content"]?.ToString();
            // LogisticsFeeBearRole has no NULL guard, so a missing value makes Enum.Parse throw
            // and aborts the whole GetAllIssueInfo load.
            issueProcess.LogisticsFeeBearRole = (MenberType)Enum.Parse(typeof(MenberType), dr["LogisticsFeeBearRole"].ToString());
            issueProcess.SolutionType = dr["SolutionType"].ToString();
            if (dr["ReachedTime"].ToString() != "")
                issueProcess.ReachedTime = (DateTime)dr["ReachedTime"];
            // As with RefundMoney, these conditions hold for every DataRow cell, and a NULL cell
            // yields an empty string.
            if (dr["Status"] != null)
            {
                issueProcess.Status = dr["Status"].ToString();
            }

            if (dr["ReachedType"] != null)
            {
                issueProcess.ReachedType = dr["ReachedType"].ToString();
            }
            if (dr["BuyerAcceptTime"].ToString() != "")
                issueProcess.BuyerAcceptTime = (DateTime)dr["BuyerAcceptTime"];
            if (dr["SellerAcceptTime"].ToString() != "")
                issueProcess.SellerAcceptTime = (DateTime)dr["SellerAcceptTime"];
            // The fee is parsed from its text, so a stored non-integer value such as "1.5" throws
            // FormatException.
            if (dr["LogisticsFeeAmount"] != DBNull.Value)
            {
                issueProcess.LogisticsFeeAmount = Convert.ToInt64(dr["LogisticsFeeAmount"].ToString());
            }
            if (dr["LogisticsFeeAmountCurrency"] != DBNull.Value)
            {
                issueProcess.LogisticsFeeAmountCurrency = dr["LogisticsFeeAmountCurrency"].ToString();
            }
            return issueProcess;
        }

        /// <summary>
        /// Returns null for a null input, or when JSON deserialization throws for any reason.
        /// Unreadable amounts therefore come back as missing instead of failing the load.
        /// </summary>
        private AliIssueMoney StringToAliIssueMoney(string str)
        {
            try
            {
                if (str == null)
                    return null;
                return SerializeHelper.DeserializeString<AliIssueMoney>(str, SerializeType.Json);
            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// 删除速卖通纠纷订单
        /// </summary>
        /// <param name="issueID"></param>
        /// <returns></returns>
        public bool DeleteIssueInfo(long issueID)
        {
            // Both deletes run as one batch through the helper, with no explicit transaction here.
            // The result is true when the helper reports more than zero affected rows.
            try
            {
                StringBuilder sql = new StringBuilder();
                sql.AppendFormat("delete from IssueInfo where IssueID={0};", issueID);

                sql.AppendFormat("delete from AliIssueProcessDTO where IssueID={0};", issueID);
                return (Convert.ToInt32(
                    SqliteHelper.ExecuteNonQuery(DatabaseInfo.IssueDB.ConnectionString, CommandType.Text, sql.ToString())) >
                        0);
            }
            catch (Exception error)
            {
                StaticConfiguration.DatabaseShowMessage(error.Message, DatabaseInfo.IssueDB.FilePath);
                throw error;
            }
        }

        /// <summary>
        /// 删除速卖通纠纷订单
        /// </summary>
        /// <param name="shopId"></param>
        /// <returns></returns>
        public bool DeleteAllIssureOrder(long shopId)
        {
            // The issue IDs are collected first because the solution table is filtered by IssueID,
            // and it has no ShopID among the columns this class writes.
            var sql = string.Format("select * from IssueInfo where ShopID={0}", shopId);
            List<string> ids = new List<string>();
            using (DataSet dataSet = SqliteHelper.ExecuteDataSet(DatabaseInfo.IssueDB.ConnectionString,
                    CommandType.Text, sql.ToString()))
            {
                using (DataTable table = dataSet.Tables[0])
                {
                    foreach (DataRow dr in table.Rows)
                    {
                        ids.Add(dr["IssueID"].ToString());
                    }
                }
            }
            // When the shop has no stored issues, nothing is deleted and true is returned. The
            // read above runs outside any try, so its errors propagate without the database
            // message.
            if (ids.Count > 0)
            {

                var deleteIssueListCmdTxt = string.Format("delete from IssueInfo where ShopID={0}", shopId);
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.IssueDB.ConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction sqlTransaction = conn.BeginTransaction())
                    {
                        try
                        {
                            // Both deletes share one command and one transaction, and solutions
                            // are deleted only if the issue delete removed rows. For example, shop
                            // 5 with issues 11 and 12 leads to "delete from AliIssueProcessDTO
                            // where IssueID in (11,12)".
                            using (var cmd = new SQLiteCommand(deleteIssueListCmdTxt, conn, sqlTransaction))
                            {
                                //删除速卖通订单
                                if (cmd.ExecuteNonQuery() > 0)
                                {
                                    //删除订单详情
                                    var deleteDetailCmdTxt = string.Format(
                                            "delete from AliIssueProcessDTO where IssueID in ({0})",
                                            string.Join(",", ids));
                                    cmd.CommandText = deleteDetailCmdTxt;
                                    cmd.ExecuteNonQuery();
                                }
                                // Commit and the true result are reached whether or not any rows
                                // were deleted. Any exception rolls both deletes back and is
                                // rethrown.
                                sqlTransaction.Commit();
                                return true;
                            }
                        }
                        catch (Exception error)
                        {
                            sqlTransaction.Rollback();
                            StaticConfiguration.DatabaseShowMessage(error.Message, DatabaseInfo.IssueDB.FilePath);
                            throw;
                        }
                    }
                }
            }
            return true;
        }





        /// <summary>
        /// Rewrites only the Mark column of one issue, using the caller's transaction. A null
        /// markList stores an empty string. Otherwise marks with SeqId 8 are dropped and the rest
        /// joined with marksJion, exactly as SetIssueInfo does, so both write paths store the same
        /// format.
        /// </summary>
        private void setMark(long Id, IEnumerable<MemberMark> markList, SQLiteTransaction transaction)
        {
            string marks = string.Empty;
            if (markList != null)
            {
                marks = ContractHelper.marksJion(markList?.Where(m => m.SeqId != 8).ToArray());
            }

            // The IssueID is formatted into the SQL text, while Mark is bound as a parameter. An
            // ID that matches no row updates nothing and raises no error.
            string sql = "update IssueInfo set Mark=@Mark  where IssueID={0};";
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(sql, Id);

            SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, sb.ToString(),
                new SQLiteParameter[] { new SQLiteParameter("@Mark", DbType.String) { Value = marks } });
        }


        /// <summary>
        /// Changes only the LocalRemake column, without rewriting the issue. A later SaveIssueInfo
        /// overwrites it with the object's LocalRemake. The parameter size of 1024 matches the one
        /// used by SetIssueInfo.
        /// </summary>
        public void UpdateLocalRemark(long Id, string value)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.IssueDB.ConnectionString))
            {
                conn.Open();

                using (SQLiteTransaction sqlTransaction = conn.BeginTransaction())
                {
                    try
                    {
                        // An unknown Id updates zero rows without error, and the method returns
                        // nothing, so callers cannot tell the difference.
                        string sql = "update IssueInfo set LocalRemake=@LocalRemake  where IssueID={0};";
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat(sql, Id);

                        SqliteHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sb.ToString(),
                            new SQLiteParameter[] { new SQLiteParameter("@LocalRemake", DbType.String, 1024) { Value = value } });

                        sqlTransaction.Commit();
                    }
                    catch (Exception error)
                    {
                        sqlTransaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(error.Message, DatabaseInfo.IssueDB.FilePath);
                        throw;
                    }
                    finally
                    {
                        // The connection is closed on both success and failure. Unlike
                        // SaveIssueInfo, this method does not wait on DBLock.
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Applies every entry of dict in one transaction. Either all mark updates commit, or the
        /// first exception rolls them all back and is rethrown. An empty dictionary commits nothing
        /// and returns true.
        /// </summary>
        public bool SetMark(Dictionary<long, IList<MemberMark>> dict)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.IssueDB.ConnectionString))
            {
                conn.Open();

                using (SQLiteTransaction sqlTransaction = conn.BeginTransaction())
                {
                    try
                    {
                        foreach (var item in dict)
                        {
                            setMark(item.Key, item.Value, sqlTransaction);
                        }
                        sqlTransaction.Commit();
                        return true;
                    }
                    catch (Exception error)
                    {
                        sqlTransaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(error.Message, DatabaseInfo.IssueDB.FilePath);
                        throw;
                    }

                }
            }
        }
    }
}
