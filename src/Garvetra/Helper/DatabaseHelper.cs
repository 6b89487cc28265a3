using SimpleSQL;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Garvetra.Helper
{
	public static class DatabaseHelper
	{
		public static T Get<T>(this SimpleDataRow row, string fieldName)
		{
			// This is a direct cast, so the stored value must already have type T. A null cell
			// throws when T is a value type.
			return (T)row[fieldName];
		}

		public static T Get<T>( this SimpleDataRow row, string fieldName, T defaultIfNull )
		{
			return row[fieldName] != null ? (T)row[fieldName] : defaultIfNull;
		}

		public static bool QueryExists(this SimpleSQLManager db, string sql, params object[] values)
		{
			SimpleDataTable result = db.QueryGeneric(sql, values);
			return result.rows.Count > 0;
		}

		public static void QueryDelete(this SimpleSQLManager db, string tableName, string[] conditionFields, params object[] conditionValues)
		{
			// Table and field names go into the SQL text as given, and only the values are bound.
			// Each "?" binds to conditionValues in order, so both arrays must match in length and
			// order. Example: fields {"a","b"} with values 1, 2 gives "DELETE FROM t WHERE a = ?"
			// and " AND b = ?" on separate lines.
			StringBuilder sql = new StringBuilder("DELETE FROM " + tableName + " WHERE ");

			// no specific condition --> delete all
			if (conditionFields.Length == 0)
				sql.AppendLine("1 = 1");

			for (int i = 0; i < conditionFields.Length; i++)
			{
				// add separator "and" after first element
				string condition = i == 0 ? conditionFields[i] : " AND " + conditionFields[i];
				sql.AppendLine(string.Format("{0} = ?", condition));

				
			}
			
			db.Execute( sql.ToString(), conditionValues );
		}

		/// <summary>
		/// Creates a simple insert statement for the specified table.
		/// </summary>
		/// <param name="db"></param>
		/// <param name="tableName">The table name.</param>
		/// <param name="columns">The columns to use.</param>
		/// <param name="values">The values.</param>
		public static void QueryInsert(this SimpleSQLManager db, string tableName, string[] columns, params object[] values)
		{
			StringBuilder sql = new StringBuilder("INSERT INTO " + tableName +"(");

			// add columns to be inserted
			for (int i = 0; i < columns.Length; i++)
			{
				sql.Append( i == 0 ? columns[i] : ", " + columns[i]);
			}
			sql.Append(") VALUES (");

			// add parameter placeholders
			for (int i = 0; i < values.Length; i++)
			{
				sql.Append( i == 0 ? "?" : ", ?" );
			}
			sql.Append(")");

			// execute parameterized query
			db.Execute( sql.ToString(), values );
		}

		/// <summary>
		/// Fetches a collection of ID values from the database.
		/// </summary>
		/// <typeparam name="T">The type of the ID.</typeparam>
		/// <param name="db">The database handle.</param>
		/// <param name="tablename">The name of the table.</param>
		/// <param name="keyColumn">Name column with the keys.</param>
		/// <returns>A collection of all ids in the specified table.</returns>
		public static List<T> GetIDs<T>(this SimpleSQLManager db, string tablename, string keyColumn)
		{
			StringBuilder sql = new StringBuilder("SELECT ").Append(keyColumn).AppendLine(" FROM ").Append(tablename);
			SimpleDataTable tbl = db.QueryGeneric(sql.ToString());

			// The key is read from the first result column, which is keyColumn.
			return tbl.rows.Select<SimpleDataRow, T>(row => row.Get<T>(tbl.columns[0].name)).ToList();
		}

		/// <summary>
		/// Fetches a collection of ID values from the database using a specified condition.
		/// </summary>
		/// <typeparam name="T">The type of the ID.</typeparam>
		/// <param name="db">The database handle.</param>
		/// <param name="tablename">The name of the table.</param>
		/// <param name="keyColumn">Name column with the keys.</param>
		/// <param name="conditionFields">The field names of the condition.</param>
		/// <param name="conditionValues">The values to compare.</param>
		/// <returns>A collection of all ids in the specified table.</returns>
		public static List<T> GetIDs<T>(this SimpleSQLManager db, string tablename, string keyColumn, string[] conditionFields, params object[] conditionValues)
		{
			StringBuilder sql = new StringBuilder("SELECT ").Append(keyColumn).AppendLine(" FROM ").Append(tablename);

			// The WHERE clause is added only when values are given. With no values the fields are
			// ignored and every id is returned.
			if (conditionValues.Length > 0)
			{
				sql.AppendLine(" WHERE ");

				for (int i = 0; i < conditionFields.Length; i++)
				{
					// add separator "and" after first element
					string condition = i == 0 ? conditionFields[i] : " AND " + conditionFields[i];
					sql.AppendLine(string.Format("{0} = ?", condition));
				}
			}

			SimpleDataTable tbl = db.QueryGeneric(sql.ToString(), conditionValues);

			return tbl.rows.Select<SimpleDataRow, T>(row => row.Get<T>(tbl.columns[0].name)).ToList();
		}
	}
}
