using UnityEngine;

namespace FenneLio
{
	/// <summary>
	/// Moves a value of type <typeparamref name="T"/> from TweenData.Start to TweenData.End (or along TweenData.Path)
	/// in TweenData.Time seconds of game time.
	/// </summary>
	public class BasicTween<T> : BasicTween
	{
		public readonly TweenData<T> TweenData;
		public float RunningTime;
		protected float _percentage;
		float _delta;
		bool _started;

		public BasicTween(TweenData<T> data)
		{
			TweenData = data;
		}

		public override TweenData GetTweenData()
		{
			return TweenData;
		}

		public override void Update(float delta)
		{
			if (Dead)
				return;
			// OnStart fires once, on the first Update, before any value is set.
			if (!_started)
			{
				_started = true;
				if (TweenData.OnStart != null)
					TweenData.OnStart(TweenData);
			}

			_delta = delta;
			UpdatePercentage();

			// Only the value is clamped. With Time 2 and RunningTime 2.1, t is 1, while
			// _percentage of 1.05 ends the tween.
			float t = Mathf.Clamp01(_percentage);
			T value = TweenData.Path != null ? TweenData.Path.Interpolate(t) : TweenData.TweenAction(TweenData.Start, TweenData.End, t);
			TweenData.Current = value;
			if (TweenData.OnUpdate != null)
				TweenData.OnUpdate(TweenData, value);

			if (_percentage < 1f)
				return;

			if (TweenData.LoopMode == LoopMode.Loop)
			{
				// Any overshoot past Time is dropped, so the next update restarts near Start.
				RunningTime = 0;
				if (TweenData.OnLoop != null)
					TweenData.OnLoop(TweenData);
			}
			else
			{
				Dead = true;
				if (TweenData.OnComplete != null)
					TweenData.OnComplete(TweenData);
			}
		}

		/// <summary>
		/// Advances RunningTime by this update's time and sets _percentage, the part of TweenData.Time that has run.
		/// </summary>
		protected virtual void UpdatePercentage()
		{
			RunningTime += _delta;
			_percentage = RunningTime / TweenData.Time;
		}
	}
}
