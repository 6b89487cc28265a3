using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SimpleSQL;

namespace Garvetra.Core
{
	/// <summary>
	/// Typed key/value store over the columns Key and Value of a database table; every write goes to the table too.
	/// </summary>
	public class Settings : IGettable, IEnumerable<KeyValuePair<string, string>>
	{
		#region fields
		readonly SimpleSQLManager _db;
		readonly string _tableName;
		readonly string _keyColumn;
		readonly object _keyValue;
		readonly Dictionary<string, string> _items = new Dictionary<string, string>();
		#endregion

		#region ctors
		/// <summary>
		/// Ctor for Settings over a whole table
		/// </summary>
		/// <param name="db">The database holding the settings</param>
		/// <param name="tableName">The table holding the settings</param>
		public Settings(SimpleSQLManager db, string tableName)
			: this(db, tableName, null, null)
		{
		}

		/// <summary>
		/// Ctor for Settings over the rows of a table whose <paramref name="keyColumn"/> equals <paramref name="keyValue"/>
		/// </summary>
		/// <param name="db">The database holding the settings</param>
		/// <param name="tableName">The table holding the settings</param>
		/// <param name="keyColumn">The column that selects the rows, e.g. a savegame id</param>
		/// <param name="keyValue">The value of <paramref name="keyColumn"/> in the selected rows</param>
		public Settings(SimpleSQLManager db, string tableName, string keyColumn, object keyValue)
		{
			_db = db;
			_tableName = tableName;
			_keyColumn = keyColumn;
			_keyValue = keyValue;
			Load();
		}
		#endregion

		#region methods
		void Load()
		{
			var result = _db.QueryGeneric("SELECT Key, Value FROM " + _tableName + Where(false), Args());
			foreach (var row in result.rows)
				_items[(string) row["Key"]] = Convert.ToString(row["Value"], CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The condition selecting one key (if <paramref name="withKey"/>) of this store's rows.
		/// </summary>
		string Where(bool withKey)
		{
			var conditions = new List<string>();
			if (withKey)
				conditions.Add("Key = ?");
			if (_keyColumn != null)
				conditions.Add(_keyColumn + " = ?");
			return conditions.Count == 0 ? "" : " WHERE " + string.Join(" AND ", conditions.ToArray());
		}

		/// <summary>
		/// <paramref name="first"/>, followed by the argument for the condition on the key column, if any.
		/// </summary>
		object[] Args(params object[] first)
		{
			var args = new List<object>(first);
			if (_keyColumn != null)
				args.Add(_keyValue);
			return args.ToArray();
		}

		string Get(string key)
		{
			string value;
			if (key == null || !_items.TryGetValue(key, out value))
				throw new KeyNotExistsException(key);
			return value;
		}

		void Set(string key, string value)
		{
			_items[key] = value;
			if (_db.Execute("UPDATE " + _tableName + " SET Value = ?" + Where(true), Args(value, key)) > 0)
				return;
			if (_keyColumn == null)
				_db.Execute("INSERT INTO " + _tableName + " (Key, Value) VALUES (?, ?)", key, value);
			else
				_db.Execute("INSERT INTO " + _tableName + " (" + _keyColumn + ", Key, Value) VALUES (?, ?, ?)", _keyValue, key, value);
		}

		public bool ContainsKey(string key)
		{
			return _items.ContainsKey(key);
		}

		/// <summary>
		/// Removes every entry, from the table too.
		/// </summary>
		public void Clear()
		{
			_items.Clear();
			_db.Execute("DELETE FROM " + _tableName + Where(false), Args());
		}

		public int GetInteger(string key, int defaultValue)
		{
			return ContainsKey(key) ? GetInteger(key) : defaultValue;
		}

		public void SetValue<T>(string key, T value)
		{
			Set(key, Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		public void SetString(string key, string value)
		{
			Set(key, value);
		}

		public void SetInteger(string key, int value)
		{
			SetValue(key, value);
		}

		public void SetFloat(string key, float value)
		{
			SetValue(key, value);
		}

		public void SetBool(string key, bool value)
		{
			SetValue(key, value);
		}
		#endregion

		#region implementation of IGettable
		public T GetValue<T>(string key)
		{
			return (T) Convert.ChangeType(Get(key), typeof (T), CultureInfo.InvariantCulture);
		}

		public string GetString(object key)
		{
			return Get((string) key);
		}

		public int GetInteger(string key)
		{
			return int.Parse(Get(key), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads "True"/"False" (any case) and "1"/"0".
		/// </summary>
		public bool GetBool(string key)
		{
			string value = Get(key);
			return value == "1" || string.Equals(value, "True", StringComparison.OrdinalIgnoreCase);
		}

		public float GetFloat(string key)
		{
			return float.Parse(Get(key), CultureInfo.InvariantCulture);
		}
		#endregion

		#region implementation of IEnumerable
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
	}
}
