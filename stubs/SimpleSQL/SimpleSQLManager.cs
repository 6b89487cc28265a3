// Stands in for the SimpleSQL plug-in: the component that holds one SQLite database, over sqlite-net-pcl.
using System;
using SQLite;
using SQLitePCL;
using UnityEngine;

namespace SimpleSQL {
	public class SimpleSQLManager : MonoBehaviour {
		/// <summary>The database file, opened on first use (":memory:" for a database that lives only in memory).</summary>
		public string databaseFile;

		SQLiteConnection connection;

		SQLiteConnection Connection {
			get {
				if (connection == null)
					connection = new SQLiteConnection(databaseFile);
				return connection;
			}
		}

		/// <summary>Runs one statement and returns the number of rows it changed.</summary>
		public int Execute(string sql, params object[] args) {
			return Connection.Execute(sql, args);
		}

		/// <summary>Runs a script of several statements, e.g. the schema and rows of a database.</summary>
		public void ExecuteScript(string script) {
			string error;
			if (raw.sqlite3_exec(Connection.Handle, script, out error) != raw.SQLITE_OK)
				throw SQLiteException.New(SQLite3.Result.Error, error);
		}

		/// <summary>Runs a query; INTEGER cells come back as Int32, REAL as Double, TEXT as String, NULL as null.</summary>
		public SimpleDataTable QueryGeneric(string sql, params object[] args) {
			var table = new SimpleDataTable();
			var stmt = SQLite3.Prepare2(Connection.Handle, sql);
			try {
				for (int i = 0; i < args.Length; i++)
					Bind(stmt, i + 1, args[i]);
				int count = SQLite3.ColumnCount(stmt);
				for (int i = 0; i < count; i++)
					table.columns.Add(new SimpleDataColumn(SQLite3.ColumnName16(stmt, i)));
				SQLite3.Result result;
				while ((result = SQLite3.Step(stmt)) == SQLite3.Result.Row) {
					var values = new object[count];
					for (int i = 0; i < count; i++) {
						switch (SQLite3.ColumnType(stmt, i)) {
							case SQLite3.ColType.Integer: values[i] = SQLite3.ColumnInt(stmt, i); break;
							case SQLite3.ColType.Float: values[i] = SQLite3.ColumnDouble(stmt, i); break;
							case SQLite3.ColType.Text: values[i] = SQLite3.ColumnString(stmt, i); break;
							case SQLite3.ColType.Blob: values[i] = SQLite3.ColumnByteArray(stmt, i); break;
						}
					}
					table.rows.Add(new SimpleDataRow(table, values));
				}
				if (result != SQLite3.Result.Done)
					throw SQLiteException.New(result, SQLite3.GetErrmsg(Connection.Handle));
			}
			finally {
				SQLite3.Finalize(stmt);
			}
			return table;
		}

		static void Bind(sqlite3_stmt stmt, int index, object value) {
			if (value == null)
				SQLite3.BindNull(stmt, index);
			else if (value is string)
				SQLite3.BindText(stmt, index, (string)value, -1, new IntPtr(-1));
			else if (value is float || value is double || value is decimal)
				SQLite3.BindDouble(stmt, index, Convert.ToDouble(value));
			else if (value is long)
				SQLite3.BindInt64(stmt, index, (long)value);
			else
				SQLite3.BindInt(stmt, index, Convert.ToInt32(value));
		}
	}
}
