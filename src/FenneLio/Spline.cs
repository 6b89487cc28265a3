/*
 * Builds Catmull-Rom curves from a list of control points and evaluates a point on them for a
 * normalized t. One version works for any T through runtime-compiled operators, and one is written
 * out for Vector3. Both constructors pad the list according to SplineMode and then copy it into
 * Points. Interpolate maps t to a four-point window of Points and blends that window with the
 * cubic Catmull-Rom weights.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FenneLio
{
	/// <summary>
	/// Temporal path interpolation tools based on Catmull-Rom spline
	/// http://en.wikipedia.org/wiki/Spline_(mathematics)
	/// </summary>

	public abstract class Spline<T>
	{
		public T[] Points;
		public abstract T Interpolate(float t);
	}




	public class GenericCatmullRomSpline<T> : Spline<T>
	{
		/// <summary>
		/// Only Multiply is compiled on this instance, and only Add and Subtract on the next one.
		/// Expression.Multiply, Add and Subtract throw InvalidOperationException at construction if
		/// T lacks the needed operator with float or with T.
		/// </summary>
		readonly GenericArithmetic<T, float> floatArithmetic = new GenericArithmetic<T, float>(true, false, false);
		readonly GenericArithmetic<T, T> genericArithmetic = new GenericArithmetic<T, T>(false, true, true);

		/// <summary>
		/// This mutates pts in place. AutoCreateStartEnd turns A,B,C into A,A,B,C,C so the curve
		/// reaches both ends. AutoCreateLoop turns it into A,A,B,C,A,A, closing back to A. An empty
		/// list throws on pts[0].
		/// </summary>
		public GenericCatmullRomSpline(SplineMode mode, List<T> pts)
		{
			switch (mode)
			{
				case SplineMode.Default:
					break;
				case SplineMode.AutoCreateStartEnd:
					pts.Insert(0, pts[0]);
					pts.Insert(pts.Count, pts[pts.Count - 1]);
					break;
				case SplineMode.AutoCreateLoop:
					pts.Insert(0, pts[0]);
					pts.Insert(pts.Count, pts[0]);
					pts.Insert(pts.Count, pts[0]);
					break;
				default:
					throw new ArgumentOutOfRangeException("mode");
			}
			Points = new T[pts.ToArray().Length];
			Array.Copy(pts.ToArray(), Points, pts.ToArray().Length);
		}

		public override T Interpolate(float t)
		{
			// Each section needs four consecutive points, so n points give n-3 sections. With 6
			// points and t = 0.5, the value 1.5 floors to section 1 and u = 0.5. With t = 1 the
			// floor is 3, Min clamps it to 2 and u = 1, so the last point is reached without
			// indexing past the array.
			int numSections = Points.Length - 3;
			int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);

			float u = t * numSections - currPt;

			T a = Points[currPt];
			T b = Points[currPt + 1];
			T c = Points[currPt + 2];
			T d = Points[currPt + 3];

			// These steps build 0.5*((-a+3b-3c+d)u³ + (2a-5b+4c-d)u² + (-a+c)u + 2b), the same
			// formula as the Vector3 version. negativea ends up holding the cubic coefficient, and
			// uu holds u³.
			var threeb = floatArithmetic.Multiply(b, 3f);
			var threec = floatArithmetic.Multiply(c, 3f);

			var negativea = floatArithmetic.Multiply(a, -1f);
			negativea = genericArithmetic.Add(negativea, threeb);
			negativea = genericArithmetic.Subtract(negativea, threec);
			negativea = genericArithmetic.Add(negativea, d);

			float uu = u * u * u;

			var twoa = floatArithmetic.Multiply(a, 2f);
			var fiveb = floatArithmetic.Multiply(b, 5f);
			var fourc = floatArithmetic.Multiply(c, 4f);

			var tmp = genericArithmetic.Subtract(twoa, fiveb);
			tmp = genericArithmetic.Add(tmp, fourc);
			tmp = genericArithmetic.Subtract(tmp, d);
			tmp = floatArithmetic.Multiply(tmp, u * u);

			var x = floatArithmetic.Multiply(negativea, uu);
			x = genericArithmetic.Add(x, tmp);

			var v = floatArithmetic.Multiply(a, -1f);
			v = genericArithmetic.Add(v, c);
			v = floatArithmetic.Multiply(v, u);

			var w = floatArithmetic.Multiply(b, 2f);

			x = genericArithmetic.Add(x, v);
			x = genericArithmetic.Add(x, w);

			return floatArithmetic.Multiply(x, 0.5f);
		}
	}



	public class CatmullRomSpline : Spline<Vector3>
	{
		public CatmullRomSpline(SplineMode mode, List<Vector3> pts)
		{
			switch (mode)
			{
				case SplineMode.Default:
					break;
				case SplineMode.AutoCreateStartEnd:
					pts.Insert(0, pts[0]);
					pts.Insert(pts.Count, pts[pts.Count - 1]);
					break;
				case SplineMode.AutoCreateLoop:
					pts.Insert(0, pts[0]);
					pts.Insert(pts.Count, pts[0]);
					pts.Insert(pts.Count, pts[0]);
					break;
				default:
					throw new ArgumentOutOfRangeException("mode");
			}
			Points = new Vector3[pts.ToArray().Length];
			Array.Copy(pts.ToArray(), Points, pts.ToArray().Length);
		}

		public override Vector3 Interpolate(float t)
		{
			int numSections = Points.Length - 3;
			int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
			float u = t * numSections - currPt;

			Vector3 a = Points[currPt];
			Vector3 b = Points[currPt + 1];
			Vector3 c = Points[currPt + 2];
			Vector3 d = Points[currPt + 3];

			return 0.5f * (
						(-a + 3f * b - 3f * c + d) * (u * u * u)
						+ (2f * a - 5f * b + 4f * c - d) * (u * u)
						+ (-a + c) * u
						+ 2f * b
				);
		}
	}
}
