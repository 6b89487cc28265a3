/*
 * Easing functions that blend a value of any T from from to to by a progress value time, plus two
 * tween types timed by the real-world clock. Each easing computes from + (to - from) * f(time)
 * through the static GenericArithmetic methods, which compile a new expression on every call, so T
 * needs subtraction, addition and multiplication by float. The curves expect time in 0..1, and
 * only the spring curve clamps it. The realtime tweens override the progress step of BasicTween so
 * that elapsed time comes from Time.realtimeSinceStartup.
 */
using UnityEngine;

namespace FenneLio
{
	//http://archive.gamedev.net/archive/reference/programming/features/bezierBlends/index.html
	public static class Tweens
	{
		/// <summary>
		/// Time is clamped to 0..1. A sine wave whose frequency rises with time³ and whose
		/// amplitude decays as (1-time)^2.2 is added to time, and the sum is scaled by
		/// 1+1.2(1-time). At time 0 this yields 0. At time 1 the sine term vanishes and it yields
		/// exactly 1.
		/// </summary>
		private static float tweenSpring(float time)
		{
			time = Mathf.Clamp01(time);
			return ((Mathf.Sin(time * Mathf.PI * (0.2f + 2.5f * time * time * time)) * Mathf.Pow(1f - time, 2.2f) + time) * (1f + (1.2f * (1f - time))));
		}

		/// <summary>
		/// The result is from + (to-from)*time, so time 0.25 between 0 and 8 gives 2. Time is not
		/// clamped, so values outside 0..1 extrapolate.
		/// </summary>
		public static T Linear<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);
			result = GenericArithmetic.Multiply(result, time);
			result = GenericArithmetic.Add(from, result);
			return result;
		}


		public static T Spring<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);
			result = GenericArithmetic.Multiply(result, tweenSpring(time));
			result = GenericArithmetic.Add(from, result);
			return result;
		}

		#region Quad
		public static T QuadraticIn<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);
			result = GenericArithmetic.Multiply(result, time * time);
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		/// <summary>
		/// Negating and then multiplying by time*(time-2) gives the factor time*(2-time), so time
		/// 0.5 yields 0.75.
		/// </summary>
		public static T QuadraticOut<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);

			result = GenericArithmetic.Multiply(result, -1f);
			result = GenericArithmetic.Multiply(result, time * (time - 2));

			result = GenericArithmetic.Add(result, from);
			return result;
		}

		/// <summary>
		/// Time is doubled so each half runs 0..1. Time 0.25 becomes 0.5 and gives 0.5*0.25 =
		/// 0.125. Time 0.75 becomes 1.5, is shifted to 0.5, and gives -0.5*(0.5*-1.5 - 1) = 0.875.
		/// </summary>
		public static T QuadraticInOut<T>(T from, T to, float time)
		{
			time = time / (1f / 2f);

			T result = GenericArithmetic.Subtract(to, from);
			if (time < 1)
			{
				result = GenericArithmetic.Multiply(result, 0.5f * time * time);
				result = GenericArithmetic.Add(result, from);
				return result;
			}
			--time;

			result = GenericArithmetic.Multiply(result, -1f);
			result = GenericArithmetic.Multiply(result, 0.5f * (time * (time - 2) - 1));

			result = GenericArithmetic.Add(result, from);
			return result;
		}
		#endregion

		#region Cubic
		public static T CubicIn<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);
			result = GenericArithmetic.Multiply(result, time * time * time);
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		/// <summary>
		/// Shifting time by -1 before cubing mirrors CubicIn. Time 0.5 becomes -0.5 and the factor
		/// is -0.125 + 1 = 0.875, while time 1 gives exactly 1.
		/// </summary>
		public static T CubicOut<T>(T from, T to, float time)
		{
			--time;
			T result = GenericArithmetic.Subtract(to, from);
			result = GenericArithmetic.Multiply(result, time * time * time + 1);
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		public static T CubicInOut<T>(T from, T to, float time)
		{
			time = time / (1f / 2f);
			T result = GenericArithmetic.Subtract(to, from);
			if (time < 1)
			{
				result = GenericArithmetic.Multiply(result, 0.5f * time * time * time);
				result = GenericArithmetic.Add(result, from);
				return result;
			}
			time = time - 2;
			result = GenericArithmetic.Multiply(result, 0.5f * (time * time * time + 2));
			result = GenericArithmetic.Add(result, from);
			return result;
		}
		#endregion

		#region Quart
		public static T QuartIn<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);

			result = GenericArithmetic.Multiply(result, time * time * time * time);
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		public static T QuartOut<T>(T from, T to, float time)
		{
			--time;

			T result = GenericArithmetic.Subtract(to, from);
			result = GenericArithmetic.Multiply(result, 1 - time * time * time * time);
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		public static T QuartInOut<T>(T from, T to, float time)
		{
			time = time / (1f / 2f);
			T result = GenericArithmetic.Subtract(to, from);
			if (time < 1)
			{
				result = GenericArithmetic.Multiply(result, 0.5f * time * time * time * time);
				result = GenericArithmetic.Add(result, from);
				return result;
			}
			time = time - 2;
			// Here time runs -1..0, and -0.5*(time⁴-2) goes from 0.5 to 1. The sign flip is needed
			// because an even power stays positive.
			result = GenericArithmetic.Multiply(result, -0.5f * (time * time * time * time - 2));
			result = GenericArithmetic.Add(result, from);
			return result;
		}
		#endregion

		#region Quint
		public static T QuintIn<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);
			result = GenericArithmetic.Multiply(result, time * time * time * time * time);
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		/// <summary>
		/// This is an odd power, so unlike QuartOut the shifted power is added to 1 rather than
		/// subtracted from it. Time 0.5 gives -0.03125 + 1 = 0.96875.
		/// </summary>
		public static T QuintOut<T>(T from, T to, float time)
		{
			--time;

			T result = GenericArithmetic.Subtract(to, from);
			result = GenericArithmetic.Multiply(result, time * time * time * time * time + 1);
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		public static T QuintInOut<T>(T from, T to, float time)
		{
			time = time / (1f / 2f);

			T result = GenericArithmetic.Subtract(to, from);
			if (time < 1)
			{
				result = GenericArithmetic.Multiply(result, 0.5f * time * time * time * time * time);
				result = GenericArithmetic.Add(result, from);
				return result;
			}
			time = time - 2;
			result = GenericArithmetic.Multiply(result, 0.5f * (time * time * time * time * time + 2));
			result = GenericArithmetic.Add(result, from);
			return result;
		}
		#endregion

		#region Sine
		/// <summary>
		/// This computes (to-from)*(1 - cos(time*π/2)) + from by adding the negated cosine term
		/// back onto the full span. Time 0 gives from, and time 0.5 lands about 0.293 of the way.
		/// </summary>
		public static T SineIn<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);

			T eased = GenericArithmetic.Multiply(result, -1f);
			eased = GenericArithmetic.Multiply(eased, Mathf.Cos(time * (Mathf.PI / 2)));
			eased = GenericArithmetic.Add(eased, result);
			eased = GenericArithmetic.Add(eased, from);
			return eased;
		}

		public static T SineOut<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);

			result = GenericArithmetic.Multiply(result, Mathf.Sin(time * (Mathf.PI / 2)));
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		/// <summary>
		/// Negating and multiplying by 0.5*(cos(time*π)-1) gives the factor (1-cos(time*π))/2,
		/// which is 0.5 at time 0.5.
		/// </summary>
		public static T SineInOut<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);
			result = GenericArithmetic.Multiply(result, -1f);
			result = GenericArithmetic.Multiply(result, 0.5f * (Mathf.Cos(time * Mathf.PI) - 1));
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		#endregion

		#region Expo
		/// <summary>
		/// The factor 2^(10(time-1)) is 1 at time 1 but 2^-10, about 0.001, at time 0, so the
		/// result starts just past from.
		/// </summary>
		public static T ExponentialIn<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);

			result = GenericArithmetic.Multiply(result, Mathf.Pow(2, 10f * (time - 1)));
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		public static T ExponentialOut<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);

			result = GenericArithmetic.Multiply(result, -Mathf.Pow(2, -10f * time) + 1);
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		public static T ExponentialInOut<T>(T from, T to, float time)
		{
			time = time / (1f / 2f);

			T result = GenericArithmetic.Subtract(to, from);
			if (time < 1)
			{
				result = GenericArithmetic.Multiply(result, 0.5f * Mathf.Pow(2, 10 * (time - 1)));
				result = GenericArithmetic.Add(result, from);
				return result;
			}
			--time;
			result = GenericArithmetic.Multiply(result, 0.5f * (-Mathf.Pow(2, -10 * time) + 2));
			result = GenericArithmetic.Add(result, from);
			return result;
		}
		#endregion

		#region Circ
		/// <summary>
		/// The factor is 1 - sqrt(1 - time²). Time above 1 or below -1 makes Sqrt return NaN.
		/// </summary>
		public static T CircularIn<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);
			result = GenericArithmetic.Multiply(result, -1f);

			result = GenericArithmetic.Multiply(result, Mathf.Sqrt(1f - time * time) - 1);
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		public static T CircularOut<T>(T from, T to, float time)
		{
			--time;

			T result = GenericArithmetic.Subtract(to, from);
			result = GenericArithmetic.Multiply(result, Mathf.Sqrt(1 - time * time));
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		public static T CircularInOut<T>(T from, T to, float time)
		{
			time = time / (1f / 2f);
			T result = GenericArithmetic.Subtract(to, from);
			if (time < 1)
			{
				result = GenericArithmetic.Multiply(result, -1f);
				result = GenericArithmetic.Multiply(result, 0.5f * (Mathf.Sqrt(1 - time * time) - 1));
				result = GenericArithmetic.Add(result, from);
				return result;
			}
			time = time - 2;
			result = GenericArithmetic.Multiply(result, 0.5f * (Mathf.Sqrt(1 - time * time) + 1));
			result = GenericArithmetic.Add(result, from);

			return result;
		}
		#endregion

		#region Bounce
		/// <summary>
		/// This mirrors BounceOut in both time and value: it takes the span minus BounceOut of the
		/// span at 1 - time. Multiplying from by 0 yields a zero of type T, so BounceOut returns
		/// only the eased offset.
		/// </summary>
		public static T BounceIn<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);

			result = GenericArithmetic.Subtract(result, BounceOut(GenericArithmetic.Multiply(from, 0f), result, 1 - time));
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		/// <summary>
		/// The curve is four parabolas of curvature 7.5625, split at 1/2.75, 2/2.75 and 2.5/2.75.
		/// Each later parabola is recentred on its own segment and lifted to 0.75, 0.9375 and
		/// 0.984375. At time 1 the last branch gives 7.5625*(1/22)² + 0.984375 = 1.
		/// </summary>
		public static T BounceOut<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);

			if (time < (1 / 2.75f))
			{
				result = GenericArithmetic.Multiply(result, 7.5625f * time * time);
				result = GenericArithmetic.Add(result, from);
				return result;
			}
			if (time < (2 / 2.75f))
			{
				time -= (1.5f / 2.75f);

				result = GenericArithmetic.Multiply(result, 7.5625f * (time) * time + .75f);
				result = GenericArithmetic.Add(result, from);
				return result;
			}
			if (time < (2.5 / 2.75))
			{
				time -= (2.25f / 2.75f);
				result = GenericArithmetic.Multiply(result, 7.5625f * (time) * time + .9375f);
				result = GenericArithmetic.Add(result, from);
				return result;
			}

			time -= (2.625f / 2.75f);

			result = GenericArithmetic.Multiply(result, 7.5625f * (time) * time + .984375f);
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		/// <summary>
		/// The first half plays BounceIn on doubled time at half amplitude. The second half plays
		/// BounceOut on time*2-1 at half amplitude and adds half the span, so it starts at the
		/// midpoint.
		/// </summary>
		public static T BounceInOut<T>(T from, T to, float time)
		{
			bool isLessThanHalfTime = time < 0.5f;
			T result = GenericArithmetic.Subtract(to, from);

			if (isLessThanHalfTime == true)
			{
				T bounceIn = BounceIn(GenericArithmetic.Multiply(from, 0f), result, time * 2);
				bounceIn = GenericArithmetic.Multiply(bounceIn, 0.5f);
				bounceIn = GenericArithmetic.Add(bounceIn, from);
				return bounceIn;
			}

			T bounceOut = BounceOut(GenericArithmetic.Multiply(from, 0f), result, time * 2 - 1);
			bounceOut = GenericArithmetic.Multiply(bounceOut, 0.5f);
			result = GenericArithmetic.Multiply(result, 0.5f);
			bounceOut = GenericArithmetic.Add(bounceOut, result);
			bounceOut = GenericArithmetic.Add(bounceOut, from);
			return bounceOut;
		}
		#endregion

		#region Back
		/// <summary>
		/// With overshoot 1.70158, the factor time²(2.70158 time - 1.70158) stays negative until
		/// time ≈ 0.63. The value therefore first moves away from to before arriving, and time 1
		/// gives 1.
		/// </summary>
		public static T BackIn<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);

			float up = 1.70158f;
			result = GenericArithmetic.Multiply(result, time * time * ((up + 1) * time - up));
			result = GenericArithmetic.Add(result, from);
			return result;
		}

		/// <summary>
		/// Time is shifted to -1..0. The factor rises past 1, about 1.046 at time 0.8, and settles
		/// at exactly 1 at time 1.
		/// </summary>
		public static T BackOut<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);

			float up = 1.70158f;
			time = time - 1;

			result = GenericArithmetic.Multiply(result, time * (time * ((up + 1) * time + up)) + 1);

			result = GenericArithmetic.Add(result, from);
			return result;
		}

		public static T BackInOut<T>(T from, T to, float time)
		{
			T result = GenericArithmetic.Subtract(to, from);
			float up = 1.70158f;

			time = time / (1f / 2f);
			if (time < 1)
			{
				up = up * 1.525f;
				result = GenericArithmetic.Multiply(result, 0.5f * (time * time * ((up + 1) * time - up)));
				result = GenericArithmetic.Add(result, from);
				return result;
			}
			time = time - 2;
			up = up * 1.525f;
			result = GenericArithmetic.Multiply(result, 0.5f * (time * time * ((up + 1) * time + up) + 2));
			result = GenericArithmetic.Add(result, from);
			return result;
		}
		#endregion
	}


	/// <summary>
	/// uses Time.realtimeSinceStartup system, so tween times are independent of time scale
	/// </summary>
	public sealed class RealtimeDelayedTween<T> : BasicTween<T>
	{
		private float _lastRealTime;
		private float _remainingDelay;


		/// <summary>
		/// The delay is counted down by the delta passed to Update, which TweenManager takes from
		/// Time.deltaTime. The running time after the delay is measured in real time.
		/// </summary>
		public RealtimeDelayedTween(TweenData<T> data, float delay)
			: base(data)
		{
			_remainingDelay = delay;
			_lastRealTime = Time.realtimeSinceStartup;
		}


		public override void Update(float delta)
		{
			_remainingDelay -= delta;
			if (_remainingDelay > 0)
			{
				// The clock reference is reset on every waiting frame. Once the delay ends,
				// UpdatePercentage then counts only the real time elapsed since the last delayed
				// frame.
				_lastRealTime = Time.realtimeSinceStartup;
				return;
			}

			base.Update(delta);
		}


		protected override void UpdatePercentage()
		{
			// This adds the real seconds since the previous call and then rebases _lastRealTime. A
			// TweenData.Time of 0 makes the division yield infinity or NaN.
			RunningTime += Time.realtimeSinceStartup - _lastRealTime;
			_percentage = RunningTime / TweenData.Time;
			_lastRealTime = Time.realtimeSinceStartup;
		}
	}


	/// <summary>
	/// uses Time.realtimeSinceStartup system, so tween times are independent of time scale
	/// </summary>
	public sealed class RealtimeTween<T> : BasicTween<T>
	{
		private float _lastRealTime;

		public RealtimeTween(TweenData<T> data)
			: base(data)
		{
			// Real time between construction and the first progress update is counted as running
			// time.
			_lastRealTime = Time.realtimeSinceStartup;
		}

		protected override void UpdatePercentage()
		{
			RunningTime += Time.realtimeSinceStartup - _lastRealTime;
			_percentage = RunningTime / TweenData.Time;
			_lastRealTime = Time.realtimeSinceStartup;
		}
	}
}
