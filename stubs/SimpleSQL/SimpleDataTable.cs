// Stands in for the SimpleSQL plug-in: the columns and rows a query returned.
using System.Collections.Generic;

namespace SimpleSQL {
	public class SimpleDataTable {
		public List<SimpleDataColumn> columns = new List<SimpleDataColumn>();
		public List<SimpleDataRow> rows = new List<SimpleDataRow>();
	}
}
