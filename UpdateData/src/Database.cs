/*
 * A static OleDb data-access helper that serves either an Access .mdb file or SQL Server through
 * one shared connection. SetConnectionString must run before any query: it picks the backend,
 * fills ConnectionString and the integer values used for true and false, and drops any open
 * connection. The Connection property opens that connection lazily and reopens it after it closes
 * or breaks. ExecuteSql and ExecuteSelectSQL lock on the connection and run plain-text commands on
 * it.
 */
using System;
using System.Data;

namespace UpdateData
{
    class Database
    {
        /// <summary>
        /// The integer the current backend stores for true or false; SetConnectionString overwrites
        /// these, and the defaults match Access.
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
        private static System.Data.OleDb.OleDbConnection mConnection = null;

        static public string DateToString(DateTime aDateTime)
        {
            // Program.monthFirst picks the day/month order, so the string must match what the
            // database expects.
            if (Program.monthFirst)
                return aDateTime.ToString("MM-dd-yyyy HH:mm:ss");
            return aDateTime.ToString("dd-MM-yyyy HH:mm:ss");
        }

        static public string EscapeGuid(Guid aGuid)
        {
            // SQL Server gets the guid wrapped as {guid '...'}, while Access gets the bare value
            // in braces.
            if (Database.isSqlServer)
                return "{guid '" + aGuid.ToString() + "'}";
            return "{" + aGuid.ToString() + "}";
        }

       static public void SetConnectionString(string aPath)
        {
            // The check ignores case, so "C:\data\app.MDB" or "app.mdb" selects Access; any other
            // text is used verbatim as a SQL Server connection string.
            isSqlServer = !aPath.ToUpper().Contains(".MDB");
            if (isSqlServer)
            {
                BooleanTrue = SQLServer_BooleanTrue;
                BooleanFalse = SQLServer_BooleanFalse;
                ConnectionString = aPath;
                // The old connection must be dropped before the USE statement below, so Connection
                // reopens with the new string.
                if (mConnection != null)
                {
                    mConnection.Close();
                    mConnection = null;
                }
                // Azure SQL skips the USE step, which otherwise switches to the database named by
                // Program.CurrentAppID.
                isAzureSQL = ConnectionString.Contains(".database.windows.net");
                if (!isAzureSQL)
                    Database.ExecuteSql("USE [" + Program.CurrentAppID.ToString() + "]");
            }
            else
            {
                BooleanTrue = Access_BooleanTrue;
                BooleanFalse = Access_BooleanFalse;
                ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" +
               aPath + ";Mode=Share Deny None;Locale Identifier=1033";
            }
            if (!isSqlServer && (mConnection != null))
            {
                mConnection.Close();
                mConnection = null;
            }
        }

        // A connection is passed at a time
        // For Access, dont open connection each time as MS ACCESS support at most SIXTY-FOUR open Connections
        static public System.Data.OleDb.OleDbConnection Connection
        {
            get
            {
                // The same instance is reused across calls and is only replaced when it is null,
                // closed or broken.
                if ((mConnection == null) ||
                    (mConnection.State == System.Data.ConnectionState.Closed) ||
                    (mConnection.State == System.Data.ConnectionState.Broken))
                {
                    mConnection = new System.Data.OleDb.OleDbConnection(ConnectionString);
                    mConnection.Open();
                }
                return mConnection;
            }
        }

        // Pass in a SQL statment that does not return a result set (UPDATE, INSERT, DELETE)
        // returns number of affected records
        static public int ExecuteSql(string sql)
        {
            // Locking on the shared connection makes commands from different threads run one at a
            // time.
            lock (Connection)
            {
                using (System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(
                    sql, Connection))
                {
                    cmd.CommandType = CommandType.Text;
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        // Pass in a SQL SELECT statement.  Returns a datatable with the results
        // cannot dispose of datatable
        static public DataTable ExecuteSelectSQL(string sql)
        {
            lock (Connection)
            {
                using (System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = Connection;
                    cmd.CommandText = sql;

                    using (System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader())
                    {
                        DataTable dt = new DataTable();
                        // Load copies every row before the reader is disposed, so the returned
                        // table stays usable afterwards.
                        dt.Load(dr);
                        return dt;
                    }
                }
            }
        }
    }
}
