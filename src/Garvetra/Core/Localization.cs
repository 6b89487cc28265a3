/*
 * Loads a whole database table into memory when constructed and serves its cells as typed values.
 * Each row is stored under its Identifier column as a map from every other column name, except
 * Description, to the cell text. Reads pick the column named by CurrentLanguage, or by
 * CurrentShoutoutLanguage for shout-outs. Every getter first runs AssertKeyExists and then
 * converts the cell text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleSQL;
using UnityEngine;
using Garvetra.Helper;

namespace Garvetra.Core
{
	public class ListEmptyException : Exception
	{
		public ListEmptyException()
		{
		}
	}

    /// <summary>
    /// Manager for message localization
    /// </summary>
    public class Localization : IGettable
    {
    	#region fields
		/// <summary>
		/// Default table name, which the only constructor replaces with its argument.
		/// </summary>
		readonly string _tableName = "Settings";
    	Dictionary<string, Dictionary<string, string>> items;
    	readonly SimpleSQLManager _db;

        /// <summary>
        /// Must match a column name in the table, because it selects the entry inside each row's
        /// dictionary.
        /// </summary>
        public string CurrentLanguage = "deu";
        public string CurrentShoutoutLanguage = "deu";
        #endregion

        #region ctors
        /// <summary>
        /// Ctor for Localization
        /// </summary>
        /// <param name="db">The database holding the locales</param>
        /// <param name="tableName">The table holding the locales</param>
        public Localization(SimpleSQLManager db, string tableName)
    	{
    		_db = db;
    		items = new Dictionary<string, Dictionary<string, string>>();
    		_tableName = tableName;
    		// The table is read once here, so this instance does not see later changes to the
    		// database.
    		Load();
    	}
    	#endregion

    	#region methods
        /// <summary>
        /// Loads the locales
        /// </summary>
    	void Load()
    	{
    		var result = _db.QueryGeneric("SELECT * FROM " + _tableName);
    		// Clearing first means Load can run again without duplicate-key errors from rows it
    		// added earlier.
    		items.Clear();

    		foreach (var row in result.rows)
    		{
    			var dict = new Dictionary<string, string>();

                // Identifier and Description are left out of the inner map, so the remaining
                // columns, such as a "deu" column, become the language keys.
                foreach (var col in from p 
                                    in result.columns 
                                    where p.name != "Identifier" && p.name != "Description" 
                                    select p.name)
                {
                    dict.Add(col, row.Get<string>(col));
                }

    			// Dictionary.Add throws ArgumentException if two rows share an Identifier, which
    			// stops loading partway.
    			items.Add(row.Get<string>("Identifier"), dict);
    		}
            Debug.Log("Loaded " + items.Count + " localizations from " + _tableName);
    	}

        /// <summary>
        /// Asserts that the specified key exists.
        /// </summary>
        /// <param name="key">The key.</param>
    	void AssertKeyExists(string key)
    	{
    		// Checks run in order: null key, then an unknown row, then a missing column for
    		// CurrentLanguage, each with its own exception type.
    		if (key == null)
    			throw new ArgumentNullException("key");

    		if (!items.ContainsKey(key))
    			throw new Exception("Key " + key + " not found");   

            if (!items[key].ContainsKey(CurrentLanguage))
                throw new KeyNotExistsException(CurrentLanguage);
    	}
        #endregion

        #region implementation of IGettable
        /// <summary>
        /// Gets the value with conversion to <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">The key from SQL DB</param>
    	public T GetValue<T>(string key)
    	{
    		AssertKeyExists(key);
    		// Convert.ChangeType parses the cell text using the current thread culture for numbers
    		// and dates, and throws if the text cannot be converted.
    		return (T)Convert.ChangeType(items[key][CurrentLanguage], typeof (T));
    	}

    	public string GetString(object key)
    	{
    		// The cast throws InvalidCastException when key is not a string.
    		string k = (string) key;
    		AssertKeyExists(k);
    		return items[k][CurrentLanguage];
    	}

        public string GetShoutoutString(object key)
        {
            string k = (string)key;
            AssertKeyExists(k);
            return items[k][CurrentShoutoutLanguage];
        }

    	public int GetInteger(string key)
    	{
    		AssertKeyExists(key);
    		// Convert.ToInt32 returns 0 for a null string and throws FormatException on
    		// non-numeric text.
    		return Convert.ToInt32( items[key][CurrentLanguage] );
    	}

    	public bool GetBool(string key)
    	{
    		AssertKeyExists(key);
         // Convert.ToBoolean accepts only "True" or "False" in any letter case, so text such as
         // "1" throws FormatException.
         return   Convert.ToBoolean(items[key][CurrentLanguage]) ;
    	}

    	public float GetFloat(string key)
    	{
    		AssertKeyExists(key);
    		// Parsed as a double and then narrowed to float.
    		return (float)Convert.ToDouble(items[key][CurrentLanguage]);
    	}
    	#endregion
    }

	/// <summary>
	/// Thrown by AssertKeyExists, with the missing language code as its message.
	/// </summary>
	public class KeyNotExistsException : Exception
	{
		public KeyNotExistsException(String key)
			: base(key)
		{
		}
	}
}
