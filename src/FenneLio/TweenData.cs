/*
 * Holds the settings of one tween. The non-generic base carries duration, name, loop mode, the
 * loop callback and string views of the values, so tweens of different T can be inspected alike.
 * The generic class adds typed start, end and current values, either a spline path or an easing
 * function, and start, update and complete callbacks.
 */
using System;

namespace FenneLio
{
	public abstract class TweenData
	{
		public float Time;
		public string Name;
		public LoopMode LoopMode;
		public TweenNotifyEvent OnLoop;

		public abstract string GetStartValue();
		public abstract string GetEndValue();
		public abstract string GetCurrentValue();

		protected TweenData() { }
	}

	public class TweenData<T> : TweenData
	{
		/// <summary>
		/// Every constructor here leaves Current at default(T).
		/// </summary>
		public T Start, End, Current;
		public Spline<T> Path;
		public object Params;
		/// <summary>
		/// The signature matches the Tweens easing methods: from, to, progress.
		/// </summary>
		public Func<T, T, float, T> TweenAction;
		public TweenNotifyEvent OnStart;
		public TweenNotifyEvent OnComplete;
		public TweenUpdateEvent<TweenData<T>, T> OnUpdate;

		public TweenData() { }

		/// <summary>
		/// This overload sets Path and leaves TweenAction null, while the other overloads set
		/// TweenAction and leave Path null.
		/// </summary>
		public TweenData(string name, T start, T end, float time, LoopMode loopMode, Spline<T> path)
		{
			this.Start = start;
			this.End = end;
			this.Path = path;
			this.Time = time;
			this.Name = name;
			this.OnUpdate = null;
			this.OnComplete = null;
			this.OnStart = null;
			this.LoopMode = loopMode;
		}

		public TweenData(string name, T start, T end, float time, LoopMode loopMode, Func<T, T, float, T> tweenAction)
		{
			this.Start = start;
			this.End = end;
			this.TweenAction = tweenAction;
			this.Time = time;
			this.Name = name;
			this.OnUpdate = null;
			this.OnComplete = null;
			this.OnStart = null;
			this.LoopMode = loopMode;
		}

		public TweenData(string name, T start, T end, float time, LoopMode loopMode, Func<T, T, float, T> tweenAction, TweenUpdateEvent<TweenData<T>, T> onUpdate)
		{
			this.Name = name;
			this.Start = start;
			this.End = end;
			this.TweenAction = tweenAction;
			this.Time = time;
			this.OnUpdate = onUpdate;
			this.OnComplete = null;
			this.OnStart = null;
			this.LoopMode = loopMode;
		}

		public TweenData(string name, T start, T end, float time, LoopMode loopMode, Func<T, T, float, T> tweenAction, TweenNotifyEvent onStart, TweenUpdateEvent<TweenData<T>, T> onUpdate, TweenNotifyEvent onComplete)
		{
			this.Start = start;
			this.End = end;
			this.Name = name;
			this.Time = time;
			this.OnUpdate = onUpdate;
			this.TweenAction = tweenAction;
			this.OnStart = onStart;
			this.OnUpdate = onUpdate;
			this.OnComplete = onComplete;
			this.LoopMode = loopMode;
		}

		public override string GetStartValue()
		{
			return this.Start.ToString();
		}
		public override string GetEndValue()
		{
			return this.End.ToString();
		}
		/// <summary>
		/// ToString is called directly, so a reference-type T needs a non-null value here.
		/// </summary>
		public override string GetCurrentValue()
		{
			return this.Current.ToString();
		}
	}
}
