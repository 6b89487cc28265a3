// Stands in for the SimpleSQL plug-in: one row of a query result, its cells read by column name.
using System;

namespace SimpleSQL {
	public class SimpleDataRow {
		readonly SimpleDataTable table;
		readonly object[] values;

		public SimpleDataRow(SimpleDataTable table, object[] values) {
			this.table = table;
			this.values = values;
		}

		public object this[string column] {
			get {
				for (int i = 0; i < table.columns.Count; i++) {
					if (string.Equals(table.columns[i].name, column, StringComparison.OrdinalIgnoreCase))
						return values[i];
				}
				throw new ArgumentException("no such column: " + column);
			}
		}
	}
}
