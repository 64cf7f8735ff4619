/*
 * Holds the program's one shared OleDb connection and the backend-specific encodings that SQL text
 * built elsewhere depends on. SetConnectionString has to run before any query. It picks SQL Server
 * or Access from the path, sets the boolean values and the connection string, and closes any open
 * connection so that the Connection property reopens one with the new string. Queries go through
 * ExecuteSql or ExecuteSelectSQL, which lock on the shared connection and run plain text commands.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;

namespace BuildANNModel
{
    class Database
    {
        /// <summary>
        /// Defaults are the Access encoding (-1 true, 0 false); SetConnectionString overwrites both
        /// to suit the backend.
        /// </summary>
        public static int BooleanTrue = -1;
        public static int BooleanFalse = 0;
        public static int SQLServer_BooleanTrue = 1;
        public static int SQLServer_BooleanFalse = 0;
        public static int Access_BooleanTrue = -1;
        public static int Access_BooleanFalse = 0;
        /// <summary>
        /// Set by SetConnectionString: true for any path that does not contain ".mdb" in any letter
        /// case, so passing a full connection string selects SQL Server.
        /// </summary>
        public static bool isSqlServer = false;
        public static bool isAzureSQL = false;
        public static string ConnectionString = "";
        /// <summary>
        /// Reused across calls; the Connection getter replaces it whenever it is null, closed or
        /// broken.
        /// </summary>
        private static OleDbConnection mConnection = null;

        /// <summary>
        /// Both forms wrap Guid.ToString(), the hyphenated form. SQL Server gets the ODBC escape
        /// {guid '...'}, and Access gets the bare braced literal.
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

        public static void SetConnectionString(string aPath)
        {
            //Connect to Sqlserver or Access
            isSqlServer = !(aPath.ToUpper().Contains(".MDB"));

            if (isSqlServer)
            {
                Database.BooleanTrue = Database.SQLServer_BooleanTrue;
                Database.BooleanFalse = Database.SQLServer_BooleanFalse;
                Database.ConnectionString = aPath;
                // Closing here makes the ExecuteSql call below open a fresh connection with the
                // new string.
                if (mConnection != null)
                {
                    mConnection.Close();
                    mConnection = null;
                }

                //USE selects the database for this connection
                //Since we reuse access connections but may have multiple SQLServer connetions we don't pool connections with SQLServer
                isAzureSQL = ConnectionString.Contains(".database.windows.net");

                // The USE runs through the Connection getter, so it is also what opens the
                // connection. It names the database after Program.CurrentAppID, which therefore
                // has to be set before this method is called. Connection strings containing the
                // Azure host suffix skip it.
                if (!isAzureSQL)
                {
                    ExecuteSql("USE [" + Program.CurrentAppID.ToString() + "]");
                }
            }
            else
            {
                Database.BooleanTrue = Database.Access_BooleanTrue;
                Database.BooleanFalse = Database.Access_BooleanFalse;
                // Share Deny None opens the file without denying other processes read or write
                // access.
                Database.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + aPath + ";Mode=Share Deny None";
            }

            if (!isSqlServer)
            {
                //Close access Connection so we can use a new one with an updated dabase
                if (mConnection != null)
                {
                    mConnection.Close();
                    mConnection = null;
                }
            }
        }

        public static OleDbConnection Connection
        {
            get
            {
                // A connection that is still open or executing is returned as is; any other state
                // leads to a new connection being opened with the current ConnectionString.
                if (mConnection == null || mConnection.State == ConnectionState.Closed || mConnection.State == ConnectionState.Broken)
                {
                    mConnection = new OleDbConnection(ConnectionString);
                    mConnection.Open();
                }

                return mConnection;
            }
        }
        public static int ExecuteSql(string sql)
        {
            // Callers lock on the shared connection object, so commands on it run one at a time
            // across threads.
            lock (Database.Connection)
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
            lock (Database.Connection)
            {
                using (OleDbCommand command = new OleDbCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.Connection = Database.Connection;
                    command.CommandText = sql;
                    using (OleDbDataReader reader = command.ExecuteReader())
                    {
                        DataTable table = new DataTable();
                        // Load reads the whole result before the reader is disposed. A statement
                        // that returns no rows, such as the UPDATE sent from Program, yields an
                        // empty table.
                        table.Load(reader);
                        return table;
                    }
                }
            }
        }
    }
}
