namespace FenneLio
{
	/// <summary>
	/// How a spline gets the extra control points before its first and after its last point.
	/// </summary>
	public enum SplineMode
	{
		/// <summary>The given points include them.</summary>
		Default,
		/// <summary>The first and the last point are repeated.</summary>
		AutoCreateStartEnd,
		/// <summary>The first point is repeated at both ends, closing the path.</summary>
		AutoCreateLoop
	}
}
