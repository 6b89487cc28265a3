using System;
using System.Linq.Expressions;

namespace FenneLio
{
	/// <summary>
	/// Generic arithmetic operations using compiled expressions
	/// </summary>
	public static class GenericArithmetic
	{
		/// <summary>
		/// Multiply value a by value b
		/// </summary>
		public static T1 Multiply<T1, T2>(T1 a, T2 b)
		{
			// Each call builds and compiles a fresh delegate; for repeated use the
			// GenericArithmetic<T1, T2> class below compiles once. Throws
			// InvalidOperationException when T1 and T2 define no matching operator.
			var pa = Expression.Parameter(typeof(T1), "a");
			var pb = Expression.Parameter(typeof(T2), "b");

			BinaryExpression body = Expression.Multiply(pa, pb);
			// The result type must be T1 exactly, or Lambda throws ArgumentException.
			var func = Expression.Lambda<Func<T1, T2, T1>>(body, pa, pb).Compile();
			return func.Invoke(a, b);
		}

		/// <summary>
		/// Add value a with value b
		/// </summary>
		public static T1 Add<T1, T2>(T1 a, T2 b)
		{
			var pa = Expression.Parameter(typeof(T1), "a");
			var pb = Expression.Parameter(typeof(T2), "b");

			BinaryExpression body = Expression.Add(pa, pb);
			var func = Expression.Lambda<Func<T1, T2, T1>>(body, pa, pb).Compile();
			return func.Invoke(a, b);
		}

		/// <summary>
		/// Subtract value a by value b
		/// </summary>
		public static T1 Subtract<T1, T2>(T1 a, T2 b)
		{
			var pa = Expression.Parameter(typeof(T1), "a");
			var pb = Expression.Parameter(typeof(T2), "b");

			BinaryExpression body = Expression.Subtract(pa, pb);
			var func = Expression.Lambda<Func<T1, T2, T1>>(body, pa, pb).Compile();
			return func.Invoke(a, b);
		}
	}


	/// <summary>
	/// More efficient implementation if you need to do a lot of a particular operation
	/// </summary>
	public class GenericArithmetic<T1, T2>
	{
		Func<T1, T2, T1> _funcMultiply;
		Func<T1, T2, T1> _funcAdd;
		Func<T1, T2, T1> _funcSubstract;

		public GenericArithmetic(bool Multiply, bool Add, bool Substract)
		{
			Prepare(Multiply, Add, Substract);
		}

		/// <summary>
		/// Only the operations flagged true are compiled. Calling an unflagged one later invokes a
		/// null delegate and throws NullReferenceException.
		/// </summary>
		private void Prepare(bool Multiply, bool Add, bool Substract)
		{
			var pa = Expression.Parameter(typeof(T1), "a");
			var pb = Expression.Parameter(typeof(T2), "b");

			if (Multiply)
			{
				BinaryExpression body = Expression.Multiply(pa, pb);
				_funcMultiply = Expression.Lambda<Func<T1, T2, T1>>(body, pa, pb).Compile();
			}

			if (Add)
			{
				BinaryExpression body = Expression.Add(pa, pb);
				_funcAdd = Expression.Lambda<Func<T1, T2, T1>>(body, pa, pb).Compile();
			}

			if (Substract)
			{
				BinaryExpression body = Expression.Subtract(pa, pb);
				_funcSubstract = Expression.Lambda<Func<T1, T2, T1>>(body, pa, pb).Compile();
			}
		}

		public T1 Multiply(T1 a, T2 b)
		{
			return _funcMultiply.Invoke(a, b);
		}

		public T1 Add(T1 a, T2 b)
		{
			return _funcAdd.Invoke(a, b);
		}

		public T1 Subtract(T1 a, T2 b)
		{
			return _funcSubstract.Invoke(a, b);
		}
	}
}
