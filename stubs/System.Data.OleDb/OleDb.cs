// Stand-in for System.Data.OleDb on .NET 10 (Windows-only there, and no Jet engine here): a Jet
// connection string's Data Source (the .mdb path) is opened as an SQLite file through
// Microsoft.Data.Sqlite; the Access SQL is turned into SQLite by AccessDialect, and values come
// back as the CLR types of the declared column types. Only the members the tools call.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal SqliteConnection Inner;
        internal Dictionary<string, string> ColumnTypes;

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        public ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : Inner.State; }
        }

        public void Open()
        {
            string path = AccessDialect.DataSource(ConnectionString ?? "");
            // Only connection strings naming the Jet or ACE provider and holding a Data Source
            // open in this stub, which throws NotSupportedException for any other; the real
            // OleDbConnection hands the string to whatever OLE DB provider it names.
            if (path == null || ConnectionString.IndexOf("Jet.OLEDB", StringComparison.OrdinalIgnoreCase) < 0 && ConnectionString.IndexOf("ACE.OLEDB", StringComparison.OrdinalIgnoreCase) < 0)
            {
                throw new NotSupportedException("Only Jet/ACE (.mdb) connection strings are served here: " + ConnectionString);
            }
            Inner = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadWrite, Pooling = false }.ToString());
            Inner.Open();
            ColumnTypes = AccessDialect.ReadColumnTypes(Inner);
        }

        public void Close()
        {
            if (Inner != null)
            {
                Inner.Dispose();
                Inner = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class OleDbCommand : IDisposable
    {
        public OleDbCommand()
        {
        }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        /// <summary>
        /// CommandType is kept but never read here: Prepare sends CommandText as plain SQL whatever
        /// its value, while the real OleDbCommand treats StoredProcedure and TableDirect
        /// differently from Text.
        /// </summary>
        public CommandType CommandType { get; set; }
        public OleDbConnection Connection { get; set; }

        SqliteCommand Prepare()
        {
            if (Connection == null || Connection.Inner == null)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
            SqliteCommand command = Connection.Inner.CreateCommand();
            command.CommandText = AccessDialect.Translate(CommandText, Connection.ColumnTypes);
            return command;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = Prepare())
            {
                return command.ExecuteNonQuery();
            }
        }

        public OleDbDataReader ExecuteReader()
        {
            SqliteCommand command = Prepare();
            return new OleDbDataReader(command, command.ExecuteReader());
        }

        public object ExecuteScalar()
        {
            using (OleDbDataReader reader = ExecuteReader())
            {
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
            }
        }

        /// <summary>
        /// Dispose does nothing in this stub, unlike the real OleDbCommand, which releases its
        /// resources; each SqliteCommand is disposed by ExecuteNonQuery or by the reader's Close
        /// instead.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class OleDbDataReader : DbDataReader
    {
        readonly SqliteCommand command;
        readonly SqliteDataReader inner;
        readonly string[] declaredTypes;

        internal OleDbDataReader(SqliteCommand command, SqliteDataReader inner)
        {
            this.command = command;
            this.inner = inner;
            declaredTypes = new string[inner.FieldCount];
            DataTable schema = inner.FieldCount > 0 ? inner.GetSchemaTable() : null;
            for (int i = 0; i < declaredTypes.Length; i++)
            {
                declaredTypes[i] = schema.Rows[i]["DataTypeName"] as string;
            }
        }

        public override object GetValue(int ordinal)
        {
            return AccessDialect.ToClr(inner.GetValue(ordinal), declaredTypes[ordinal]);
        }

        public override Type GetFieldType(int ordinal)
        {
            return AccessDialect.ClrType(declaredTypes[ordinal]) ?? typeof(object);
        }

        public override DataTable GetSchemaTable()
        {
            DataTable schema = inner.GetSchemaTable();
            if (schema == null)
            {
                return null;
            }
            schema.Columns["DataType"].ReadOnly = false;
            for (int i = 0; i < schema.Rows.Count; i++)
            {
                schema.Rows[i]["DataType"] = GetFieldType(i);
            }
            return schema;
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }
            return count;
        }

        public override bool Read() { return inner.Read(); }
        public override bool NextResult() { return inner.NextResult(); }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override int Depth { get { return 0; } }
        public override string GetName(int ordinal) { return inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return declaredTypes[ordinal]; }
        public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override bool GetBoolean(int ordinal) { return (bool)GetValue(ordinal); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return (DateTime)GetValue(ordinal); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return (Guid)GetValue(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        public override void Close()
        {
            inner.Dispose();
            command.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
    }
}
