using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using Mono.Data.Sqlite;

namespace AppBuilder
{
	/// <summary>
	/// The app database (AppData.mdb, an SQLite file here): callers send the tools' Access SQL,
	/// which AccessDialect turns into SQLite and whose declared column types it maps to the types
	/// the callers cast to (Guid, bool, int, double, DateTime).
	/// </summary>
	public class Database
	{
		public static int BooleanTrue = -1;
		public static string ConnectionString = "";
		private static SqliteConnection mConnection = null;
		private static Dictionary<string, string> mColumnTypes;

		public static string EscapeGuid(Guid aGuid)
		{
			return "{" + aGuid.ToString() + "}";
		}

		public static void SetConnectionString(string aPath)
		{
			// Guids are kept as text, as the tools store them.
			ConnectionString = "Data Source=" + aPath + ";BinaryGUID=False";
			if (mConnection != null)
			{
				mConnection.Close();
				mConnection = null;
			}
		}

		public static SqliteConnection Connection
		{
			get
			{
				if (mConnection == null || mConnection.State == ConnectionState.Closed || mConnection.State == ConnectionState.Broken)
				{
					mConnection = new SqliteConnection(ConnectionString);
					mConnection.Open();
					mColumnTypes = AccessDialect.ReadColumnTypes(mConnection);
				}
				return mConnection;
			}
		}

		public static DataTable ExecuteSelectSQL(string sql)
		{
			lock (Connection)
			{
				using (SqliteCommand command = new SqliteCommand(AccessDialect.Translate(sql, mColumnTypes), Connection))
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					DataTable table = NewTable(reader);
					table.Load(reader);
					return table;
				}
			}
		}

		/// <summary>
		/// Fills aTable from the Access SELECT sql and returns the adapter that writes the table's
		/// changes back, row by row keyed on the primary key.
		/// </summary>
		public static DbDataAdapter CreateAdapter(string sql, DataTable aTable)
		{
			SqliteDataAdapter adapter = new SqliteDataAdapter(AccessDialect.Translate(sql, mColumnTypes), Connection);
			new SqliteCommandBuilder(adapter) { ConflictOption = ConflictOption.OverwriteChanges };
			using (SqliteDataReader reader = adapter.SelectCommand.ExecuteReader(CommandBehavior.SchemaOnly))
			{
				aTable.Merge(NewTable(reader));
			}
			adapter.Fill(aTable);
			return adapter;
		}

		/// <summary>
		/// Adds a copy of the ModelData row aID under a new ID.
		/// </summary>
		public static void CloneRecord(Guid aID)
		{
			lock (Connection)
			{
				SqliteDataAdapter adapter = new SqliteDataAdapter("SELECT * FROM ModelData WHERE ID = @ID", Connection);
				adapter.SelectCommand.Parameters.AddWithValue("@ID", aID);
				new SqliteCommandBuilder(adapter) { ConflictOption = ConflictOption.OverwriteChanges };
				DataTable table = new DataTable();
				adapter.Fill(table);
				foreach (DataRow row in table.Select())
				{
					DataRow copy = table.NewRow();
					copy.ItemArray = row.ItemArray;
					copy["ID"] = Guid.NewGuid();
					table.Rows.Add(copy);
				}
				adapter.Update(table);
			}
		}

		/// <summary>
		/// Columns of the reader's result, typed by their declared column types.
		/// </summary>
		private static DataTable NewTable(SqliteDataReader reader)
		{
			DataTable table = new DataTable();
			for (int i = 0; i < reader.FieldCount; i++)
			{
				table.Columns.Add(reader.GetName(i), AccessDialect.ClrType(reader.GetDataTypeName(i)) ?? reader.GetFieldType(i));
			}
			return table;
		}
	}
}
