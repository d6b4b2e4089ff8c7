/*
 * Shared SQLite access for one shop's DAL classes: every query, command and transaction waits on
 * the shop's lock, opens a fresh connection, runs the caller's delegate, and then closes the
 * connection and releases the lock. The constructor takes the lock from DALHelper by shop id and
 * ensures the product schema on the shop's connection string. SetConnectionString can redirect
 * later connections to another database. Failures are reported through
 * StaticConfiguration.DatabaseShowMessage and then rethrown.
 */
using System;
using System.Data;
using System.Threading;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Entity;
using System.Data.SQLite;
using Dapper;
using System.Collections.Generic;

namespace JSON.GTA.Arise.DAL.Sqlite
{
    public abstract class AriseDalBase
    {
        /// <summary>
        /// Used as a mutex: WaitOne blocks until the event is signalled, and Set lets exactly one
        /// waiter through. Every path that waits must therefore call Set exactly once.
        /// </summary>
        protected AutoResetEvent DBLock;

        protected OnlineShop CurrentShop;
        protected string _connectionString;

        public AriseDalBase(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
            DBLock = DALHelper.GetCurrentDBLock(currentShop.ShopId);
            AriseSchema.Ensure(currentShop.ProductConnectionString, AriseSchema.ProductSql);
        }

        public void SetConnectionString(string connectionString)
        {
            _connectionString = connectionString;
        }
        /// <summary>
        /// Uses the override from SetConnectionString when one is set. Otherwise it falls back to
        /// the shop's product connection string, which is the one the schema was ensured on.
        /// </summary>
        protected SQLiteConnection CreateSQLiteConnection()
        {
            if (string.IsNullOrEmpty(_connectionString))
            {
                return new SQLiteConnection(CurrentShop.ProductConnectionString);
            }
            return new SQLiteConnection(_connectionString);

        }

        /// <summary>
        /// The finally block releases the lock even when the delegate throws. Dapper's Query
        /// buffers rows by default, so results are read before the connection closes here.
        /// </summary>
        private T ExcuteSql<T>(Func<IDbConnection, T> func)
        {
            DBLock.WaitOne();
            using (SQLiteConnection connection = CreateSQLiteConnection())
            {
                try
                {
                    connection.Open();

                    T result = func.Invoke(connection);

                    return result;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, connection.ConnectionString);
                    throw;
                }
                finally
                {
                    connection.Close();
                    this.DBLock.Set();
                }
            }
        }

        protected bool ExcuteSql(string sql, object parma = null)
        {
            return ExcuteSql<bool>(connection => connection.Execute(sql, parma) > 0);
        }

        protected IEnumerable<T> Query<T>(string sql, object parma = null)
        {
            return ExcuteSql<IEnumerable<T>>(connection => connection.Query<T>(sql, parma));
        }

        /// <summary>
        /// Runs each SQL and parameter pair in list order within one transaction. A parameter that
        /// is a list of objects makes Dapper execute that statement once per object.
        /// </summary>
        protected bool ExcuteSqlWithTran(List<Tuple<string, object>> tuples)
        {
            return ExcuteSqlWithTran<bool>((connection, tran) =>
            {
                foreach (Tuple<string, object> tn in tuples)
                {
                    connection.Execute(tn.Item1, tn.Item2, tran);
                }
                return true;
            });
        }

        /// <summary>
        /// The lock is released in one of two places: in the catch if opening the connection or
        /// beginning the transaction fails, and otherwise in the finally. This makes sure each
        /// WaitOne is matched by exactly one Set.
        /// </summary>
        protected T ExcuteSqlWithTran<T>(Func<IDbConnection, IDbTransaction, T> func)
        {
            DBLock.WaitOne();
            using (SQLiteConnection connection = this.CreateSQLiteConnection())
            {
                SQLiteTransaction tran;
                try
                {
                    connection.Open();
                    tran = connection.BeginTransaction();
                }
                catch
                {
                    this.DBLock.Set();
                    throw;
                }

                using (tran)
                {
                    try
                    {

                        T result = func.Invoke(connection, tran);
                        // Commit runs only after the delegate returns normally. If it throws, the
                        // catch rolls back every statement issued through the transaction.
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
                        this.DBLock.Set();
                    }
                }
            }
        }
    }
}
