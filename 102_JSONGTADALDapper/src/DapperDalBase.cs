/*
 * Base for data classes that run Dapper commands against SQLite, opening a new connection for
 * every call. Each call first waits on the lock shared by all instances keyed to the same shop or
 * connection string. It then opens a ParameterNameConnection, runs the delegate, and releases the
 * lock in finally, so calls against one database run one at a time. Errors are passed to
 * StaticConfiguration.DatabaseShowMessage and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using Dapper;
using JSON.GTA.Entity;
using System.Data.SQLite;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.DAL.Dapper
{
	public abstract class DapperDalBase
	{
		protected AutoResetEvent DBLock;
		protected OnlineShop CurrentShop;
	    protected string _connectionString;

	    /// <summary>
	    /// CurrentShop stays null here, so CreateSQLiteConnection uses _connectionString.
	    /// </summary>
	    public DapperDalBase(string connection)
	    {
	        _connectionString = connection;
	        DBLock = DALHelper.GetCurrentDBLock(_connectionString);
	    }

        /// <summary>
        /// _connectionString stays null here, so connections use the shop's
        /// ProductConnectionString. The lock is keyed by ShopId, which is a different map from the
        /// string-keyed locks.
        /// </summary>
        public DapperDalBase(OnlineShop currentShop)
        {
			CurrentShop = currentShop;
			DBLock = DALHelper.GetCurrentDBLock(currentShop.ShopId);
			// The shop's database file is made on first use; its folder has to be there.
			System.IO.Directory.CreateDirectory(currentShop.GetShopDBPath(true));
        }
        protected SQLiteConnection CreateSQLiteConnection()
        {
            if(string.IsNullOrEmpty(_connectionString))
            {
                return new SQLiteConnection(CurrentShop.ProductConnectionString);
            }
            return new SQLiteConnection(_connectionString);
        }
		protected T ExcuteSql<T>(Func<IDbConnection, T> func)
		{
			// Blocks until the previous holder calls Set; because the event resets itself, only
			// one caller gets past.
			DBLock.WaitOne();
			using (var connection = new ParameterNameConnection(CreateSQLiteConnection()))
			{
				try
				{
					connection.Open();
					// The connection closes once this returns, so the delegate must finish reading
					// its data inside this call.
					return func(connection);
				}
				catch (Exception ex)
				{
                    StaticConfiguration.DatabaseShowMessage(ex.Message, connection.ConnectionString);
					throw;
				}
				finally
				{
					connection.Close();
					DBLock.Set();
				}
			}
		}
		protected bool ExcuteSql(string sql, object parma = null)
		{
			// Returns true when at least one row changed; an UPDATE that matches 0 rows gives
			// false.
			return ExcuteSql(connection => connection.Execute(sql, parma) > 0);
		}
		protected T ExcuteSql<T>(string sql, object parma = null)
		{
			return ExcuteSql(connection => connection.ExecuteScalar<T>(sql, parma));
		}
		protected IEnumerable<T> Query<T>(string sql, object parma = null)
		{
			return ExcuteSql(connection => connection.Query<T>(sql, parma));
		}
		protected T QueryFirstOrDefault<T>(string sql, object parma = null)
		{
			return ExcuteSql(connection => connection.Query<T>(sql, parma).FirstOrDefault());
		}
		/// <summary>
		/// Runs all statements in order inside one transaction, so a throw in any of them keeps
		/// none. An empty list commits nothing and returns true.
		/// </summary>
		protected bool ExcuteSqlWithTran(List<Tuple<string, object>> tuples)
		{
			return ExcuteSqlWithTran((connection, tran) =>
			{
				foreach (var item in tuples)
				{
					connection.Execute(item.Item1, item.Item2, tran);
				}
				return true;
			});
		}
		protected T ExcuteSqlWithTran<T>(Func<IDbConnection, IDbTransaction, T> func)
		{
			DBLock.WaitOne();
			using (var connection = new ParameterNameConnection(CreateSQLiteConnection()))
			{
				// If Open or BeginTransaction fails, the finally below is never reached, so the lock
				// is released here before rethrowing.
				IDbTransaction transaction;
				try
				{
					connection.Open();
					transaction = connection.BeginTransaction();
				}
				catch
				{
					DBLock.Set();
					throw;
				}
				using (var tran = transaction)
				{
					try
					{
						var result = func(connection, tran);
						tran.Commit();
						return result;
					}
					catch (Exception ex)
					{
						tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, connection.ConnectionString);
                        throw;
					}
					finally
					{
						tran.Dispose();
						connection.Close();
						// The lock is released last, so the next waiter only starts after this
						// connection is closed.
						DBLock.Set();
					}
				}
			}
		}
	}
}
