/*
 * Stores and reads receipt records and their package records in a SQLite database for the current
 * account. SaveReceiptRecord inserts a receipt and then, in the same transaction, replaces its
 * package rows through SavePackageRecord. UpdateReceiptRecord rewrites the receipt totals and
 * copies the receipt State into each package's MaxState. Paged reads run in two steps: an ID query
 * applies the filter, then a second batch loads the page of receipts plus the package rows, and
 * GetProudcts joins them in memory through GetReceiptRecord and GetPackageRecord. Each public
 * method opens its own connection, and database errors are shown through
 * StaticConfiguration.DatabaseShowMessage before being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Ali.Entity.SubmitRecord;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Ali.DAL
{
	public class ReceiptRecordDAL : IReceiptRecordDAL
	{
		/// <summary>
		/// Builds a new, unopened connection from the configured connection string on each call;
		/// callers open it and dispose it through using blocks.
		/// </summary>
		private SQLiteConnection createSQLiteConnection()
		{
			return new SQLiteConnection($"{DatabaseInfo.ReceiptRecordDB.ConnectionString}");
		}
		
		/// <summary>
		/// 根据入库单号查询
		/// </summary>
		public ListResult<AliReceiptRecord>  GetAliReceiptRecords(int pageIndex, int pageSize, ReceiptFilter receiptFilter)
		{
			try
			{
				using (SQLiteConnection conn = createSQLiteConnection())
				{
					conn.Open();
					//先查询出所有符合条件的数据，在分页
					List<int> idList = new List<int>();
					int totalCount = 0;
					using (SQLiteCommand thisCommand = conn.CreateCommand())
					{
						//查询语句
						string sqlString = "select r.[ID] from ReceiptRecord R INNER JOIN PackageRecord P on r.[ID]=P.ReceiptRecordID  " +
						                   "where (MemberID is null or MemberID = @MemberID) ";
						List<string> listWhere = new List<string>();
						// Rows with a null MemberID pass the member filter for every account; all
						// other rows must belong to AppContext.AccountId.
						thisCommand.Parameters.Add(new SQLiteParameter("@MemberID", DbType.Int64) { Value = AppContext.AccountId });
						// A filter value equal to 254 cast to CaiNiaoHandoverType adds no
						// warehouse condition; any other value restricts packages to that
						// LanShouWarehouse.
						if (receiptFilter.LanShouWarehouse != (CaiNiaoHandoverType)254)
						{
							listWhere.Add(" P.LanShouWarehouse = @LanShouWarehouse ");
							thisCommand.Parameters.Add(new SQLiteParameter("@LanShouWarehouse", DbType.Byte) { Value = receiptFilter.LanShouWarehouse });
						}
      
						if (!string.IsNullOrWhiteSpace(receiptFilter.TransferOfWarehouse))
						{
							listWhere.Add(" P.TransferOfWarehouse = @TransferOfWarehouse ");
							thisCommand.Parameters.Add(new SQLiteParameter("@TransferOfWarehouse", DbType.String) { Value = receiptFilter.TransferOfWarehouse });
						}
						if (!string.IsNullOrWhiteSpace(receiptFilter.SearchValue))
						{
							// One parameter is compared against five columns across both tables,
							// so a single search box can match a package, order, LPL, tracking or
							// handover content code.
							listWhere.Add(" (P.PackagerID = @SearchValue or P.OrderNumber=@SearchValue or P.LPLNumber=@SearchValue or R.TrackingNumber=@SearchValue or R.HandoverContentCode=@SearchValue) ");
							thisCommand.Parameters.Add(new SQLiteParameter("@SearchValue", DbType.String) { Value = receiptFilter.SearchValue });
						}

						if (receiptFilter.CurrentShop != null && receiptFilter.CurrentShop.ShopId > 0)
						{
							listWhere.Add(" P.ShopID = @ShopID ");
							thisCommand.Parameters.Add(new SQLiteParameter("@ShopID", DbType.Int32) { Value = receiptFilter.CurrentShop.ShopId });
						}

						// The collected conditions are appended with "and" only when the
						// IsEmptyAndGreaterThanZero check on listWhere passes; otherwise only the
						// member filter applies.
						if (listWhere.IsEmptyAndGreaterThanZero())
						{
							sqlString += " and " + string.Join(" and ", listWhere);
						}
						
						StringBuilder sb = new StringBuilder();
						sb.Append(sqlString+" order by r.ID desc;");
						thisCommand.CommandText = sb.ToString();
						SQLiteDataReader rd = thisCommand.ExecuteReader();
						while (rd.Read())
						{
							idList.Add(rd.GetInt32(0));
						}

						// Distinct collapses the repeats produced by the join, so a receipt with
						// three matching packages is counted once in totalCount.
						idList = idList.Distinct().ToList();
						if (idList.Count() == 0)
						{
							// An empty match returns no rows, a page index of 0 and a total of 0
							// without running the second query.
							return new ListResult<AliReceiptRecord>(new AliReceiptRecord[0], 0, pageSize, 0);
						}
						totalCount = idList.Count();
					}
					using (SQLiteCommand pageCommand = conn.CreateCommand())
					{
						StringBuilder sb = new StringBuilder();
						sb.Append(
							$"select * from ReceiptRecord where ID in ({string.Join(",", idList)}) order by ID desc LIMIT {pageSize} OFFSET {(pageIndex - 1) * pageSize};");
						// The second statement loads every package row without a filter, and
						// GetPackageRecord later selects each receipt's packages in memory.
						// GetDataSet turns the two statements into Tables[0] and Tables[1].
						sb.AppendFormat($"select * from PackageRecord ;");
						using (DataSet ds = GetDataSet(sb.ToString(), pageCommand, null, CommandType.Text))
						{
							using (DataTable dt = ds.Tables[0])
							{
								using (DataTable package = ds.Tables[1])
								{
									List<AliReceiptRecord> lst = new List<AliReceiptRecord>();
									// Number counts down from the row count in ID-descending
									// order, so on a page of 5 rows the newest ID gets 5 and the
									// oldest gets 1.
									int index = dt.Rows.Count;
									foreach (DataRow dr in dt.Rows)
									{
										lst.Add(GetProudcts(dr, package, index));
										index--;
									}

									// The page is re-sorted by CreateTime after numbering, so
									// Number follows ID order and not the final display order.
									return new ListResult<AliReceiptRecord>(lst.OrderByDescending(o => o.CreateTime).ToArray(), pageIndex, pageSize, totalCount);
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// The error message and database path are reported, and then the original
				// exception is rethrown unchanged.
				StaticConfiguration.DatabaseShowMessage(e.Message, DatabaseInfo.ReceiptRecordDB.FilePath);
				throw;
			}
		}

		/// <summary>
		/// Builds one receipt with its packages. The receipt row must be read first, because the
		/// package lookup filters on item.Id and falls back to the shop ID read from the receipt's
		/// CurrentID column.
		/// </summary>
		private AliReceiptRecord GetProudcts(DataRow dr, DataTable packageRecord, int index)
		{
			AliReceiptRecord item = new AliReceiptRecord();
			item.Number = index;
			int shopid = 0;
			GetReceiptRecord(dr, item,ref shopid);
			GetPackageRecord(packageRecord, item,shopid);
			return item;


		}

		private void GetPackageRecord(DataTable itemTable, AliReceiptRecord item,int shopid)
		{
			// DataTable.Select compares ReceiptRecordID against item.Id written as a quoted
			// literal and sorts the matching rows by that same column.
			DataRow[] dataRows = itemTable.Select("ReceiptRecordID='" + item.Id + "'", "ReceiptRecordID");
			List<PackageRecord> packages = new List<PackageRecord>();
			int number = 1;
			foreach (DataRow dr in dataRows)
			{
				packages.Add(GetPackageRecord(dr, number, shopid));
			}

			item.PackageRecords = packages.ToArray();
		}

		/// <summary>
		/// Maps one PackageRecord row. The numeric columns are parsed from their string form, so
		/// non-numeric text there throws. Blank MaxState, MinState and Exceptioncode values leave
		/// those properties at their defaults.
		/// </summary>
		private PackageRecord GetPackageRecord(DataRow dr, int index,int shopId)
		{
			PackageRecord item = new PackageRecord();
			item.Number = index;
			if (dr["ID"] != null)
			{
				item.PackageRecordId = int.Parse(dr["ID"].ToString());
			}

			if (dr["LanShouWarehouse"] != null )
			{
				item.LanShouWarehouse = (CaiNiaoHandoverType)Convert.ToInt32(dr["LanShouWarehouse"].ToString());
			}

			if (dr["TransferOfWarehouse"] != null)
			{
				item.TransferOfWarehouse = dr["TransferOfWarehouse"].ToString();
			}

			if (dr["OrderNumber"] != null)
			{
				item.OrderNumber = dr["OrderNumber"].ToString();
			}

			if (dr["PackagerID"] != null)
			{
				item.PackagerID = dr["PackagerID"].ToString();
			}

			if (dr["Weight"] != null)
			{
				item.Weight = double.Parse(dr["Weight"].ToString());
			}

			if (dr["LPLNumber"] != null)
			{
				item.LPLNumber = dr["LPLNumber"].ToString();
			}

			if (!String.IsNullOrWhiteSpace(dr["MaxState"]?.ToString()))
			{
				item.MaxState = (CaiNiaoHandoverBigPackState)Convert.ToInt32(dr["MaxState"].ToString());
			}

			if (!String.IsNullOrWhiteSpace(dr["MinState"]?.ToString()))
			{
				item.MinState = (CaiNiaoHandoverSmallPackState)Convert.ToInt32(dr["MinState"].ToString());
			}

			if (!String.IsNullOrWhiteSpace(dr["Exceptioncode"]?.ToString()))
			{
				item.ExceptionCode = (Exceptioncodes)Convert.ToInt32(dr["Exceptioncode"].ToString());
			}

			// A package row without a positive ShopID falls back to the receipt's CurrentID.
			// Receipts inserted by SaveReceiptRecord store CurrentID as 0.
			int rowShopId = dr["ShopID"].ToInt32(0);
			if (rowShopId <= 0)
			{
				rowShopId = shopId;
			}
			item.CurrentShop = AppContext.FindShop(rowShopId);
			return item;
		}

		

		/// <summary>
		/// Fills the receipt fields and HandoverData from a ReceiptRecord row and returns the
		/// CurrentID column through ShopID for the package lookup.
		/// </summary>
		private void GetReceiptRecord(DataRow dr, AliReceiptRecord item,ref int ShopID)
		{
			item.HandoverData = new CaiNiaoHandoverData();
			if (dr["ID"] != null)
			{
				item.Id = int.Parse(dr["ID"].ToString());
			}

			if (!String.IsNullOrWhiteSpace(dr["HandoverOrderId"]?.ToString()))
			{
				item.HandoverData.HandoverOrderId = Convert.ToInt64(dr["HandoverOrderId"].ToString());
			}

			if (!String.IsNullOrWhiteSpace(dr["HandoverContentId"]?.ToString()))
			{
				item.HandoverData.HandoverContentId = Convert.ToInt64(dr["HandoverContentId"].ToString());
			}

			if (!String.IsNullOrWhiteSpace(dr["HandoverContentCode"]?.ToString()))
			{
				item.HandoverData.HandoverContentCode = dr["HandoverContentCode"].ToString();
			}

			if (dr["PackageCount"] != null)
			{
				item.PackageCount = int.Parse(dr["PackageCount"].ToString());
			}

			if (dr["EstimateWeight"] != null)
			{
				item.EstimateWeight = double.Parse(dr["EstimateWeight"].ToString());
			}

			if (dr["PracticalWeight"] != null)
			{
				item.PracticalWeight = double.Parse(dr["PracticalWeight"].ToString());
			}

			if (dr["EstimatePrice"] != null)
			{
				item.EstimatePrice = double.Parse(dr["EstimatePrice"].ToString());
			}

			if (dr["PracticalPrice"] != null)
			{
				item.PracticalPrice = double.Parse(dr["PracticalPrice"].ToString());
			}

			if (dr["CreateTime"] != null)
			{
				item.CreateTime = DateTime.Parse(dr["CreateTime"].ToString());
			}

			if (dr["LanShouTime"] != null)
			{
				item.LanShouTime = DateTime.Parse(dr["LanShouTime"].ToString());
			}

			if (dr["State"] != null)
			{
				item.State = (CaiNiaoHandoverBigPackState)int.Parse(dr["State"].ToString());
			}

			if (dr["TrackingNumber"] != null)
			{
				item.TrackingNumber =  dr["TrackingNumber"].ToString();
			}

			if (dr["AppointmentType"] != null && !String.IsNullOrWhiteSpace(dr["AppointmentType"].ToString()))
			{
				item.AppointmentType = (AppointmentType)int.Parse(dr["AppointmentType"].ToString());
			}

			if (dr["DomesticTrackingNo"] != null)
			{
				item.DomesticTrackingNo = dr["DomesticTrackingNo"].ToString();
			}
			// A domestic logistics object is created only when both the company string and its ID
			// are non-blank. The stored company string is passed as both the second and the third
			// constructor argument.
			if (dr["DomesticLogisticsCompany"] != null && !String.IsNullOrWhiteSpace(dr["DomesticLogisticsCompany"].ToString())
				&& dr["DomesticLogisticsCompanyId"] != null && !String.IsNullOrWhiteSpace(dr["DomesticLogisticsCompanyId"].ToString()))
			{
				var Code = dr["DomesticLogisticsCompany"].ToString();
				var Id = long.Parse(dr["DomesticLogisticsCompanyId"].ToString());
				item.WlbDomesticLogistic = new JSON.GTA.Entity.Warehouse.WlbDomesticLogistics(Id,Code,Code);
			}

			if (dr["Quantity"] != null && !String.IsNullOrWhiteSpace(dr["Quantity"].ToString()))
			{
				item.Quantity = int.Parse(dr["Quantity"].ToString());
			}
			// CurrentID is parsed unconditionally, so a row whose CurrentID cannot be parsed as an
			// integer throws here.
			ShopID = int.Parse(dr["CurrentID"].ToString());
		}
		
		
		
		/// <summary>
		/// 判断包裹是否已经揽收：不能多次揽收
		/// </summary>
		public bool GetPackageRecord(string lplNumber)
		{
			try
			{
				using (SQLiteConnection conn = createSQLiteConnection())
				{
					conn.Open();
					// The LPL number is matched against every package row, with no member or
					// receipt filter.
					string sqlpackage = "select MaxState from PackageRecord where LPLNumber=@LPLNumber";
					using (SQLiteCommand thisCommand = new SQLiteCommand(sqlpackage, conn))
					{
						thisCommand.Parameters.Add(new SQLiteParameter("@LPLNumber", DbType.String) { Value = lplNumber });
						// Passing null for param makes GetDataSet keep the @LPLNumber parameter
						// that is already on the command.
						using (DataSet ds = GetDataSet(sqlpackage.ToString(), thisCommand, null, CommandType.Text))
						{
							using (DataTable dt = ds.Tables[0])
							{
								foreach (DataRow dr in dt.Rows)
								{
									// The method returns true as soon as any row has MaxState
									// equal to 12. No rows, blank values or other states fall
									// through to false.
									if (!String.IsNullOrEmpty(dr["MaxState"]?.ToString()) && int.Parse(dr["MaxState"].ToString()) == 12)
									{
						               return true;
									}
						         }
					         }
				        }
				        return false;
					}
				}
			}
			catch (Exception e)
			{
				StaticConfiguration.DatabaseShowMessage(e.Message, DatabaseInfo.ReceiptRecordDB.FilePath);
				throw;
			}
		}

		/// <summary>
		/// 数据库操作并返回DataSet
		/// </summary>
		public static DataSet GetDataSet(string sql, SQLiteCommand command, SQLiteParameter[] param, CommandType type)
		{

			// GetDataSet fills a DataSet from whatever statements the command holds, one table per
			// result-producing statement. The command's connection must already be open, as every
			// caller ensures.
			command.CommandText = sql;
			command.CommandType = type;
			if (param != null)
			{
				command.Parameters.Clear();
				command.Parameters.Add((object) param);
			}

			DataSet ds = new DataSet();

			SQLiteDataAdapter sq = new SQLiteDataAdapter();
			sq.SelectCommand = command;
			sq.Fill(ds);

			return ds;


		}

		/// <summary>
		/// 判断包裹是否已经提交过
		/// </summary>
		/// <param name="lplNumber">物流单号</param>
		/// <returns>如果提交返回 true 否则，返回 false</returns>
		public bool CheckIsSubmitted(string lplNumber)
		{
			// A blank LPL number returns false without opening the database.
			if (string.IsNullOrWhiteSpace(lplNumber)) { return false; }
			try
			{
				using (SQLiteConnection conn = createSQLiteConnection())
				{
					conn.Open();

					using (SQLiteCommand command = conn.CreateCommand())
					{
						// The package counts as submitted only if its receipt has State from 2 to
						// 10 inclusive and is visible to the current member. LIMIT 1 stops at the
						// first hit, and ExecuteScalar returns null when nothing matches.
						command.CommandText = "select p.ID from PackageRecord p,ReceiptRecord r where p.LPLNumber = @LPLNumber and  ReceiptRecordID = r.ID and r.State >=2 " +
						                      "and r.State <= 10 and (r.MemberID is null or r.MemberID = @MemberID) limit 1;";
						command.Parameters.AddWithValue("@LPLNumber", lplNumber);
						command.Parameters.AddWithValue("@MemberID", AppContext.AccountId);
						return command.ExecuteScalar() != null;
					}
				}

			}
			catch (Exception e)
			{
				StaticConfiguration.DatabaseShowMessage(e.Message, DatabaseInfo.ReceiptRecordDB.FilePath);
				throw;
			}
		}

		/// <summary>
		/// 保存提交入库单信息
		/// </summary>
		/// <param name="aliReceiptRecord"></param>
		/// <returns></returns>
		public bool SaveReceiptRecord(AliReceiptRecord aliReceiptRecord)
		{
			using (SQLiteConnection conn = createSQLiteConnection())
			{
				conn.Open();
				using (var transaction = conn.BeginTransaction())
				{
					try
					{

						StringBuilder sb = new StringBuilder();
						sb.Append("INSERT into ReceiptRecord (");
						sb.Append(
							"HandoverOrderId,TrackingNumber,State,HandoverContentCode,HandoverContentId,CurrentID,PackageCount,EstimateWeight,PracticalWeight,EstimatePrice,PracticalPrice,CreateTime,LanShouTime,PickupAddressID,ReturnAddressID,MemberID,Quantity,AppointmentType,DomesticTrackingNo,DomesticLogisticsCompanyId,DomesticLogisticsCompany");
						sb.Append(") VALUES (");
						sb.Append(
							"@HandoverOrderId,@TrackingNumber,@State,@HandoverContentCode,@HandoverContentId,@CurrentID,@PackageCount,@EstimateWeight,@PracticalWeight,@EstimatePrice,@PracticalPrice,@CreateTime,@LanShouTime,@PickupAddressID,@ReturnAddressID,@MemberID,@Quantity,@AppointmentType,@DomesticTrackingNo,@DomesticLogisticsCompanyId,@DomesticLogisticsCompany");
						sb.Append(");");
						// Selecting last_insert_rowid() from the table yields one row per existing
						// receipt, all holding the new ID. ExecuteScalar reads the first of these
						// rows.
						sb.Append("select last_insert_rowid() from ReceiptRecord;");

						// CreateTime is overwritten with the current time on the passed record as
						// well as in the row. CurrentID is always stored as 0. Missing addresses
						// or logistics store 0 as the ID, and a null HandoverData stores null
						// handover values.
						var parameters = new[]
						{
							new SQLiteParameter("@HandoverOrderId", DbType.Int64) {Value = aliReceiptRecord.HandoverData?.HandoverOrderId},
							new SQLiteParameter("@TrackingNumber", DbType.String) {Value = aliReceiptRecord.TrackingNumber},
							new SQLiteParameter("@State", DbType.Byte) {Value = aliReceiptRecord.State},
							new SQLiteParameter("@HandoverContentCode", DbType.String) {Value = aliReceiptRecord.HandoverData?.HandoverContentCode},
							new SQLiteParameter("@HandoverContentId", DbType.Int64) {Value = aliReceiptRecord.HandoverData?.HandoverContentId},
							new SQLiteParameter("@CurrentID", DbType.Int32) {Value = 0},
							new SQLiteParameter("@PackageCount", DbType.Int32) {Value = aliReceiptRecord.PackageCount},
							new SQLiteParameter("@EstimateWeight", DbType.Double) {Value = aliReceiptRecord.EstimateWeight},
							new SQLiteParameter("@PracticalWeight", DbType.Double) {Value = aliReceiptRecord.PracticalWeight},
							new SQLiteParameter("@EstimatePrice", DbType.Double) {Value = aliReceiptRecord.EstimatePrice},
							new SQLiteParameter("@PracticalPrice", DbType.Double) {Value = aliReceiptRecord.PracticalPrice},
							new SQLiteParameter("@CreateTime", DbType.DateTime) {Value = aliReceiptRecord.CreateTime = DateTime.Now},
							new SQLiteParameter("@LanShouTime", DbType.DateTime) {Value = aliReceiptRecord.LanShouTime},
							new SQLiteParameter("@PickupAddressID", DbType.Int64) {Value = aliReceiptRecord.PickupAddress?.AddressId ?? 0},
							new SQLiteParameter("@ReturnAddressID", DbType.Int64) {Value = aliReceiptRecord.ReturnAddress?.AddressId ?? 0},
							new SQLiteParameter("@MemberID", DbType.Int64) {Value = AppContext.AccountId},
							new SQLiteParameter("@Quantity", DbType.Int32) {Value = aliReceiptRecord.Quantity},
							new SQLiteParameter("@AppointmentType", DbType.Byte) {Value = aliReceiptRecord.AppointmentType},
							new SQLiteParameter("@DomesticTrackingNo", DbType.String) {Value = aliReceiptRecord.DomesticTrackingNo},
							new SQLiteParameter("@DomesticLogisticsCompanyId", DbType.Int64) {Value = aliReceiptRecord.WlbDomesticLogistic?.Id ?? 0},
							new SQLiteParameter("@DomesticLogisticsCompany", DbType.String) {Value = aliReceiptRecord.WlbDomesticLogistic?.Code}
						};
						using (SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), conn, transaction))
						{
							cmd.Parameters.AddRange(parameters);

							// The generated ID is written back to the record before the packages
							// are saved, because SavePackageRecord uses it as their
							// ReceiptRecordID.
							aliReceiptRecord.Id = Convert.ToInt32(cmd.ExecuteScalar());

						}
						
						// The packages share the receipt's transaction, so a failure while
						// inserting any package rolls back the receipt insert as well.
						SavePackageRecord(transaction, aliReceiptRecord, aliReceiptRecord.PackageRecords);
						transaction.Commit();
						return true;
					}
					catch (Exception e)
					{
						transaction.Rollback();
						StaticConfiguration.DatabaseShowMessage(e.Message, DatabaseInfo.ReceiptRecordDB.FilePath);
						throw;
					}
					finally
					{
						// Closing in finally runs after either the commit or the rollback; the
						// using blocks then dispose the transaction and the connection.
						conn.Close();
					}
				}
			}
		}


		/// <summary>
		/// 更新入库单信息 【体积重、数量】
		/// </summary>
		/// <param name="aliReceiptRecord"></param>
		/// <returns></returns>
		public bool UpdateReceiptRecord(AliReceiptRecord aliReceiptRecord)
		{
			using (SQLiteConnection conn = createSQLiteConnection())
			{
				conn.Open();
				using (var transaction = conn.BeginTransaction())
				{

					using (SQLiteCommand cmd = new SQLiteCommand("", conn, transaction))
					{
						try
						{
							string update = "Update ReceiptRecord set EstimateWeight=@EstimateWeight,Quantity=@Quantity,PracticalWeight=@PracticalWeight,PracticalPrice=@PracticalPrice,EstimatePrice=@EstimatePrice,State=@State,TrackingNumber=@TrackingNumber where ID=@ID;";
							// @MinState and @ExceptionCode are unused by the receipt update but
							// are registered now, so the same command can run the package update
							// afterwards by changing only values.
							var parameters = new[]
							{
								new SQLiteParameter("@EstimateWeight", DbType.Double) {Value = aliReceiptRecord.EstimateWeight},
								new SQLiteParameter("@PracticalWeight", DbType.Double) {Value = aliReceiptRecord.PracticalWeight},
								new SQLiteParameter("@PracticalPrice", DbType.Double) {Value = aliReceiptRecord.PracticalPrice},
								new SQLiteParameter("@EstimatePrice", DbType.Double) {Value = aliReceiptRecord.EstimatePrice},
								new SQLiteParameter("@State", DbType.Byte) {Value = aliReceiptRecord.State},
								new SQLiteParameter("@TrackingNumber", DbType.String) {Value = aliReceiptRecord.TrackingNumber},
								new SQLiteParameter("@ID", DbType.Int32) {Value = aliReceiptRecord.Id},
								new SQLiteParameter("@Quantity", DbType.Int32) {Value = aliReceiptRecord.Quantity},
								new SQLiteParameter("@MinState", DbType.Int32),
								new SQLiteParameter("@ExceptionCode", DbType.Int32)
							};
							cmd.CommandText = update;
							cmd.Parameters.AddRange(parameters);
							cmd.ExecuteNonQuery();
						    // This update reuses @State, so each package's MaxState becomes the
						    // receipt State. It also reuses @ID, which the loop then switches from
						    // the receipt ID to each package ID, so the receipt update must run
						    // first.
						    string packageUpdate = "update PackageRecord set MaxState=@State,MinState=@MinState,ExceptionCode=@ExceptionCode where ID=@ID;";

							cmd.CommandText = packageUpdate;
                            // An empty package array updates only the receipt row. Both statements
                            // commit or roll back together.
                            foreach (var packageRecord in aliReceiptRecord.PackageRecords)
							{   
								cmd.Parameters["@MinState"].Value = packageRecord.MinState;
								cmd.Parameters["@ID"].Value = packageRecord.PackageRecordId;
								cmd.Parameters["@ExceptionCode"].Value = packageRecord.ExceptionCode;
								cmd.ExecuteNonQuery();
							}

							transaction.Commit();
							return true;
						}
						catch (Exception e)
						{
							transaction.Rollback();
							StaticConfiguration.DatabaseShowMessage(e.Message, DatabaseInfo.ReceiptRecordDB.FilePath);
							throw;
						}
					}
				}
			}
		}

		/// <summary>
		/// Deletes the receipt's existing packages, then inserts the given ones. Saving the same
		/// receipt again therefore replaces its packages rather than duplicating them. The insert
		/// also writes MaxState, MinState and ExceptionCode.
		/// </summary>
		private void SavePackageRecord(SQLiteTransaction transaction, AliReceiptRecord aliReceipt, PackageRecord[] packageRecords)
		{
			// One command is reused: it first deletes the receipt's package rows, and the
			// @ReceiptRecordID parameter then stays bound for each insert.
			SQLiteCommand cmd = new SQLiteCommand("Delete from PackageRecord where ReceiptRecordID=@ReceiptRecordID", transaction.Connection, transaction);
			{
				try
				{
					cmd.Parameters.Add(new SQLiteParameter("@ReceiptRecordID", DbType.Int32) { Value = aliReceipt.Id });
					cmd.ExecuteNonQuery();
					// The inserts run only when the IsEmptyAndGreaterThanZero check passes on
					// packageRecords; otherwise the receipt is left with no package rows.
					if (packageRecords.IsEmptyAndGreaterThanZero())
					{
						cmd.CommandText =
							"INSERT INTO PackageRecord (ReceiptRecordID,PackagerID,OrderNumber,LPLNumber,LanShouWarehouse,TransferOfWarehouse,Weight,MaxState,MinState,ExceptionCode,[ShopID]) " +
							"VALUES (@ReceiptRecordID,@PackagerID,@OrderNumber,@LPLNumber,@LanShouWarehouse,@TransferOfWarehouse,@Weight,@MaxState,@MinState,@ExceptionCode,@ShopID); ";

						cmd.Parameters.Add(new SQLiteParameter("@PackagerID", DbType.Int64));
						cmd.Parameters.Add(new SQLiteParameter("@OrderNumber", DbType.String));
						cmd.Parameters.Add(new SQLiteParameter("@LPLNumber", DbType.String));
						cmd.Parameters.Add(new SQLiteParameter("@LanShouWarehouse", DbType.Byte));
						cmd.Parameters.Add(new SQLiteParameter("@TransferOfWarehouse", DbType.String));
						cmd.Parameters.Add(new SQLiteParameter("@Weight", DbType.Double));
						cmd.Parameters.Add(new SQLiteParameter("@ExceptionCode", DbType.Byte));
						// MaxState is bound once to the receipt State and is never changed in the
						// loop, so every inserted package gets the receipt's state rather than its
						// own MaxState.
						cmd.Parameters.Add(new SQLiteParameter("@MaxState", DbType.Byte) { Value = aliReceipt.State });
						cmd.Parameters.Add(new SQLiteParameter("@MinState", DbType.Byte));
						cmd.Parameters.Add(new SQLiteParameter("@ShopID", DbType.Int32));
						for (int i = 0; i < packageRecords.Length; i++)
						{
							cmd.Parameters["@PackagerID"].Value = packageRecords[i].PackagerID;
							cmd.Parameters["@OrderNumber"].Value = packageRecords[i].OrderNumber;
							cmd.Parameters["@LPLNumber"].Value = packageRecords[i].LPLNumber;
							cmd.Parameters["@LanShouWarehouse"].Value = packageRecords[i].LanShouWarehouse;
							cmd.Parameters["@TransferOfWarehouse"].Value = packageRecords[i].TransferOfWarehouse;
							cmd.Parameters["@Weight"].Value = packageRecords[i].Weight;
							cmd.Parameters["@ExceptionCode"].Value = packageRecords[i].ExceptionCode;
							cmd.Parameters["@MinState"].Value = packageRecords[i].MinState;
							cmd.Parameters["@ShopID"].Value = packageRecords[i].CurrentShop.ShopId;
							cmd.ExecuteNonQuery();
						}
					}
				}
				finally
				{
					// The command is disposed here, but committing or rolling back stays with the
					// caller that owns the transaction.
					cmd?.Dispose();
				}


			}
		}
	}
}
