namespace Garvetra.Core
{
	/// <summary>
	/// The licence check of a product.
	/// </summary>
	public class Serial
	{
		readonly string _product;

		public Serial(string product)
		{
			_product = product;
		}

		/// <summary>
		/// Checks a licence code ("AAAA-BBBB-CCCC") of the product. The key scheme of the product is not part
		/// of this code, so no code can be verified: every code is refused.
		/// </summary>
		public bool Check(string code)
		{
			return false;
		}
	}
}
