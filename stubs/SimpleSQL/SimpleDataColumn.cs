// Stands in for the SimpleSQL plug-in: one column of a query result.
namespace SimpleSQL {
	public class SimpleDataColumn {
		public string name;

		public SimpleDataColumn(string name) {
			this.name = name;
		}
	}
}
