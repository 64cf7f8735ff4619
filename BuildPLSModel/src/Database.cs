/*
 * Runs SQL through one cached OleDb connection and covers the differences between an Access .mdb
 * file and SQL Server. SetConnectionString decides the backend from the string it is given. It
 * then sets the Guid literal form that EscapeGuid produces and the true/false values callers put
 * into SQL. Every query goes through the Connection property, which opens the connection on first
 * use and reopens it after it closes or breaks.
 */
using System;
using System.Data;
using System.Data.OleDb;
           
namespace BuildPLSModel
{
    class Database
    {
        /// <summary>
        /// SQL Server gets the ODBC escape form {guid '...'}; Access gets the braced form {...}.
        /// </summary>
        public static string EscapeGuid(Guid aGuid)
        {
            if (isSqlServer)
            {
                return "{guid '" + aGuid.ToString() + "'}";
            }
            else
            {
                return "{" + aGuid.ToString() + "}";
            }
        }

        /// <summary>
        /// Boolean literals for the current backend. They hold the Access values until
        /// SetConnectionString selects SQL Server.
        /// </summary>
        public static int BooleanTrue = -1;
        public static int BooleanFalse = 0;
        public static int SQLServer_BooleanTrue = 1;
        public static int SQLServer_BooleanFalse = 0;
        public static int Access_BooleanTrue = -1;
        public static int Access_BooleanFalse = 0;

        public static bool isSqlServer = false;
        public static bool isAzureSQL = false;

        public static string ConnectionString = "";

        static OleDbConnection mConnection = null;



        public static void SetConnectionString(string aPath)
        {
            // Any string without ".MDB", in any letter case, is treated as a SQL Server connection
            // string and used as given.
            isSqlServer = ! aPath.ToUpper().Contains(".MDB");

            if (isSqlServer)
            {
                BooleanTrue = SQLServer_BooleanTrue;
                BooleanFalse = SQLServer_BooleanFalse;

                ConnectionString = aPath;

                if (mConnection != null)
                {
                    mConnection.Close();
                    mConnection = null;
                }

                // Hosts containing .database.windows.net skip the USE statement. Other servers
                // switch to the database named by the application ID, so Program.CurrentAppID must
                // be set before this call.
                isAzureSQL = ConnectionString.Contains(".database.windows.net"); 

                if (! isAzureSQL)
                {
                    ExecuteSql("USE [" + Program.CurrentAppID.ToString() + "]");   
                }
            }
            else
            {
                BooleanTrue = Access_BooleanTrue;
                BooleanFalse = Access_BooleanFalse;

                // Access files open through the Jet 4.0 provider with Share Deny None, which lets
                // other processes keep the file open too.
                ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + aPath + ";Mode=Share Deny None";
            }

            // The Access branch drops the cached connection here, so the next use reopens it with
            // the new string. On SQL Server it was dropped before USE, and the connection that ran
            // USE is kept, so the database switch stays in effect.
            if (!isSqlServer && mConnection != null)
            {
                mConnection.Close();
                mConnection = null;
            }
        }

        public static OleDbConnection Connection
        {
            get 
            {
                // Builds a new connection when none exists or the current one is closed or broken.
                // Otherwise the same object is returned.
                if (mConnection == null || mConnection.State == ConnectionState.Closed | mConnection.State == ConnectionState.Broken)
                {
                    mConnection = new OleDbConnection(ConnectionString);
                    mConnection.Open();
                }

                return mConnection;
            }
        }

        public static int ExecuteSql(string sql)
        {
            // Locking on the shared connection serializes commands issued from several threads.
            lock (Connection)
            {
                using (OleDbCommand cmd = new OleDbCommand(sql, Database.Connection))
                {
                    cmd.CommandType = CommandType.Text;
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        public static DataTable ExecuteSelectSQL(string sql)
        {
            lock (Connection)
            {
                using (OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = Database.Connection;
                    cmd.CommandText = sql;

                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        DataTable dataTable = new DataTable();
                        // Load copies all rows before the reader and the command are disposed, so
                        // the returned table stays usable.
                        dataTable.Load(dataReader);
                        return dataTable;
                    }
                }
            }
        }

        public static int ExecuteSqlScalar(string sql)
        {
            lock (Connection)
            {
                using (OleDbCommand cmd = new OleDbCommand(sql, Database.Connection))
                {
                    cmd.CommandType = CommandType.Text;
                    try
                    {
                        // A null result converts to 0. Any exception, for example from a DBNull or
                        // non-numeric value or a failed query, also returns 0, so callers cannot
                        // tell a failure from a real zero.
                        return Convert.ToInt32(cmd.ExecuteScalar());
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
                }
            }
        }
    }
}
