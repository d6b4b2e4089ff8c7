/*
 * Stores logistics templates in the LogisticsDetailsTemplates table of the shop's product
 * database, using raw SQLiteCommand calls. The constructor makes sure the product schema exists.
 * Each operation then opens its own connection and disposes it when done. Save and update first
 * reuse their command for a duplicate-name check, then replace its text and parameters before
 * executing. RestrictedFlags are stored as one comma-joined string and are split and parsed back
 * into enum values when read.
 */
using JSON.GTA.Entity;
using JSON.GTA.Wish.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Wish.DAL.Sqlite
{
    /// <summary>
    /// 物流详情模版数据层
    /// </summary>
    public class LogisticsDetailsTemplateDAL
    {
        /// <summary>
        /// Set only by the constructor; it chooses which product database every method connects to.
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        public LogisticsDetailsTemplateDAL(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
            // Creates the tables if needed before any method runs a statement against them.
            WishSchema.Ensure(currentShop.ProductConnectionString, WishSchema.ProductSql);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public bool SaveData(LogisticsDetails logisticsDetails)
        {
            // Returns true when a row was inserted. It throws instead of inserting when another
            // template already has the name.
            using (var con = Helper.CreateProductConnection(this.CurrentShop))
            {
                con.Open();
                using (var cm = new System.Data.SQLite.SQLiteCommand("", con))
                {
                    // A positive SeqID excludes that row from the count. At zero or below, every
                    // row with this name counts as a duplicate.
                    if (IsRepetition(cm, logisticsDetails.TemplateName, logisticsDetails.SeqID))
                    {
                        throw new Exception("模版名 " + logisticsDetails.TemplateName + " 重复");
                    }
                    // SeqID is not in the column list, so its value comes from the table
                    // definition.
                    cm.CommandText = "INSERT INTO LogisticsDetailsTemplates (TemplateName,CustomsDeclaredValue,CustomsHsCode,OriginCountry,RestrictedFlags,Pieces,Height,Length,Weight,Width) values(@TemplateName,@CustomsDeclaredValue,@CustomsHsCode,@OriginCountry,@RestrictedFlags,@Pieces,@Height,@Length,@Weight,@Width);";
                    // AddParameter clears the @TemplateName and @SeqID values left by IsRepetition
                    // before binding these. The parameters are matched by name, so their order
                    // does not matter.
                    cm.AddParameter(new System.Data.SQLite.SQLiteParameter[]{
                         new System.Data.SQLite.SQLiteParameter("@CustomsDeclaredValue",System.Data.DbType.Double){Value=logisticsDetails.CustomsDeclaredValue}
                        ,new System.Data.SQLite.SQLiteParameter("@CustomsHsCode",System.Data.DbType.String){Value=logisticsDetails.CustomsHsCode}
                        , new System.Data.SQLite.SQLiteParameter("@OriginCountry",System.Data.DbType.String){Value=logisticsDetails.OriginCountry}
                        ,new System.Data.SQLite.SQLiteParameter("@RestrictedFlags",System.Data.DbType.String){Value=string.Join(",",logisticsDetails.RestrictedFlags)}
                        ,new System.Data.SQLite.SQLiteParameter("@Pieces",System.Data.DbType.Int32){Value=logisticsDetails.Pieces}
                        ,new System.Data.SQLite.SQLiteParameter("@Height",System.Data.DbType.Double){Value=logisticsDetails.Height}
                        , new System.Data.SQLite.SQLiteParameter("@Length",System.Data.DbType.Double){Value=logisticsDetails.Length}
                        ,new System.Data.SQLite.SQLiteParameter("@Weight",System.Data.DbType.Double){Value=logisticsDetails.Weight}
                        ,new System.Data.SQLite.SQLiteParameter("@Width",System.Data.DbType.Double){Value=logisticsDetails.Width}
                        ,new System.Data.SQLite.SQLiteParameter("@TemplateName",System.Data.DbType.String){Value=logisticsDetails.TemplateName}
                    });
                    // ExecuteNonQuery returns the affected row count, so a single insert gives
                    // true.
                    return cm.ExecuteNonQuery() > 0;
                }
            }
        }

        /// <summary>
        /// Returns false when no row has the given SeqID.
        /// </summary>
        public bool DeleteData(int SeqID)
        {
            using (var con = Helper.CreateProductConnection(this.CurrentShop))
            {
                con.Open();
                using (var cm = new System.Data.SQLite.SQLiteCommand("", con))
                {

                    cm.CommandText = "delete from LogisticsDetailsTemplates where SeqID=@SeqID";
                    cm.AddParameter(new System.Data.SQLite.SQLiteParameter[]{                                        
                                    new System.Data.SQLite.SQLiteParameter("@SeqID",System.Data.DbType.Int32){Value=SeqID}
                    });
                    return cm.ExecuteNonQuery() > 0;
                }
            }
        }

        /// <summary>
        /// Runs on the caller's open command and leaves its text and parameters changed, so the
        /// caller must reset both before its next statement.
        /// </summary>
        public bool IsRepetition(System.Data.SQLite.SQLiteCommand command, string templateName, int seqID)
        {
            command.CommandText = "select Count(0) from LogisticsDetailsTemplates where TemplateName=@TemplateName";
            // This lets an update keep its own name. For example, row 5 named "Air" updated with
            // SeqID 5 and the name "Air" counts 0 and passes, while a new template named "Air"
            // counts 1 and is rejected.
            if (seqID > 0)
            {
                command.CommandText += " and SeqID!=@SeqID;";
            }
            command.AddParameter(new System.Data.SQLite.SQLiteParameter[]{                                        
                                    new System.Data.SQLite.SQLiteParameter("@TemplateName",System.Data.DbType.String){Value=templateName},
                                     new System.Data.SQLite.SQLiteParameter("@SeqID",System.Data.DbType.Int32){Value=seqID}   
                                    
                                });
            // The scalar is the COUNT result; any positive value means the name is taken.
            return command.ExecuteScalar().ToInt32() > 0;
        }

        /// <summary>
        /// Applies the same name check as SaveData, then overwrites every column of the row with
        /// this SeqID. It returns false when no such row exists.
        /// </summary>
        public bool UpdateData(LogisticsDetails logisticsDetails)
        {
            using (var con = Helper.CreateProductConnection(this.CurrentShop))
            {
                con.Open();
                using (var cm = new System.Data.SQLite.SQLiteCommand("", con))
                {
                    // The template's own SeqID is passed in, so its current name is not counted
                    // against itself.
                    if (IsRepetition(cm, logisticsDetails.TemplateName, logisticsDetails.SeqID))
                    {
                        throw new Exception("模版名 " + logisticsDetails.TemplateName + " 重复");
                    }
                    cm.CommandText = "update LogisticsDetailsTemplates set TemplateName=@TemplateName,CustomsDeclaredValue=@CustomsDeclaredValue,CustomsHsCode=@CustomsHsCode,OriginCountry=@OriginCountry,RestrictedFlags=@RestrictedFlags,Pieces=@Pieces,Height=@Height,Length=@Length,Weight=@Weight,Width=@Width where SeqID=@SeqID";
                    // Both @SeqID and @TemplateName are bound again here because AddParameter
                    // clears the values bound by IsRepetition.
                    cm.AddParameter(new System.Data.SQLite.SQLiteParameter[]{
                         new System.Data.SQLite.SQLiteParameter("@CustomsDeclaredValue",System.Data.DbType.Double){Value=logisticsDetails.CustomsDeclaredValue}
                        ,new System.Data.SQLite.SQLiteParameter("@CustomsHsCode",System.Data.DbType.String){Value=logisticsDetails.CustomsHsCode}
                        , new System.Data.SQLite.SQLiteParameter("@OriginCountry",System.Data.DbType.String){Value=logisticsDetails.OriginCountry}
                        ,new System.Data.SQLite.SQLiteParameter("@RestrictedFlags",System.Data.DbType.String){Value=string.Join(",",logisticsDetails.RestrictedFlags)}
                        ,new System.Data.SQLite.SQLiteParameter("@Pieces",System.Data.DbType.Int32){Value=logisticsDetails.Pieces}
                        ,new System.Data.SQLite.SQLiteParameter("@Height",System.Data.DbType.Double){Value=logisticsDetails.Height}
                        , new System.Data.SQLite.SQLiteParameter("@Length",System.Data.DbType.Double){Value=logisticsDetails.Length}
                        ,new System.Data.SQLite.SQLiteParameter("@Weight",System.Data.DbType.Double){Value=logisticsDetails.Weight}
                        ,new System.Data.SQLite.SQLiteParameter("@Width",System.Data.DbType.Double){Value=logisticsDetails.Width}
                        ,new System.Data.SQLite.SQLiteParameter("@SeqID",System.Data.DbType.Int32){Value=logisticsDetails.SeqID}
                        ,new System.Data.SQLite.SQLiteParameter("@TemplateName",System.Data.DbType.String){Value=logisticsDetails.TemplateName}
                    });
                    return cm.ExecuteNonQuery() > 0;
                }
            }

        }

        /// <summary>
        /// Loads every row through Helper.GetDataSet and maps each DataRow to a LogisticsDetails by
        /// hand. A column that is NULL leaves the matching property at its default.
        /// </summary>
        public LogisticsDetails[] GetLogisticsDetails()
        {
            using (var con = Helper.CreateProductConnection(this.CurrentShop))
            {
                con.Open();
                using (var cm = con.CreateCommand())
                {

                    using (var ds = Helper.GetDataSet("select * from LogisticsDetailsTemplates", cm, null, System.Data.CommandType.Text))
                    {
                        using (var dt = ds.Tables[0])
                        {
                            List<LogisticsDetails> list = new List<LogisticsDetails>();
                            foreach (System.Data.DataRow dr in dt.Rows)
                            {
                                LogisticsDetails logisticsDetails = new LogisticsDetails();
                                // DataRow returns DBNull.Value, not null, for a NULL column. So
                                // this branch runs for every row, and a NULL becomes an empty
                                // string.
                                if (dr["CustomsHsCode"] != null)
                                {
                                    logisticsDetails.CustomsHsCode = dr["CustomsHsCode"].ToString();
                                }
                                if (dr["OriginCountry"] != null)
                                {
                                    logisticsDetails.OriginCountry = dr["OriginCountry"].ToString();
                                }
                                if (dr["TemplateName"] != null)
                                {
                                    logisticsDetails.TemplateName = dr["TemplateName"].ToString();
                                }
                                // Reverses the comma join made in SaveData. Each part goes through
                                // ToEmun with RestrictedFlagsEnum.None as its fallback argument. A
                                // blank column leaves RestrictedFlags as the object was
                                // constructed.
                                if (string.IsNullOrWhiteSpace(dr["RestrictedFlags"].ToString()) == false)
                                {
                                    logisticsDetails.RestrictedFlags = dr["RestrictedFlags"].ToString().SplitExt(",").Select(o => o.ToEmun<RestrictedFlagsEnum>(RestrictedFlagsEnum.None)).ToArray();
                                }

                                // Numeric columns are checked against DBNull.Value. Each value
                                // goes through ToString and then Convert, which parses text using
                                // the current culture.
                                if (dr["CustomsDeclaredValue"] != DBNull.Value)
                                {
                                    logisticsDetails.CustomsDeclaredValue = Convert.ToDouble(dr["CustomsDeclaredValue"].ToString());
                                }
                                if (dr["SeqID"] != DBNull.Value)
                                {
                                    logisticsDetails.SeqID = Convert.ToInt32(dr["SeqID"].ToString());
                                }
                                if (dr["Pieces"] != DBNull.Value)
                                {
                                    logisticsDetails.Pieces = Convert.ToInt32(dr["Pieces"].ToString());
                                }
                                if (dr["Height"] != DBNull.Value)
                                {
                                    logisticsDetails.Height = Convert.ToDouble(dr["Height"].ToString());
                                }
                                if (dr["Length"] != DBNull.Value)
                                {
                                    logisticsDetails.Length = Convert.ToDouble(dr["Length"].ToString());
                                }
                                if (dr["Weight"] != DBNull.Value)
                                {
                                    logisticsDetails.Weight = Convert.ToDouble(dr["Weight"].ToString());
                                }
                                if (dr["Width"] != DBNull.Value)
                                {
                                    logisticsDetails.Width = Convert.ToDouble(dr["Width"].ToString());
                                }
                                // The rows are returned in the order the unordered select produced
                                // them.
                                list.Add(logisticsDetails);
                            }
                            return list.ToArray();
                        }
                    }

                }
            }
        }
    }
}
