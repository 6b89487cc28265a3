/*
 * A static list of tweens advanced once per frame by TweenTimer. Update passes Time.deltaTime to
 * each tween, newest first, and then Purge drops those flagged Dead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenneLio
{
	public static class TweenManager
	{
		public static readonly List<BasicTween> TweenList;

		static TweenManager()
		{
			TweenList = new List<BasicTween>();
		}



		public static void Update()
		{
			float delta = Time.deltaTime;
			// Walking backward means tweens appended during the loop are not updated until the
			// next frame.
			for (int i = TweenList.Count - 1; i >= 0; --i)
			{
				BasicTween basicTween = TweenList[i];
				basicTween.Update(delta);
			}
			Purge();
		}

		private static void Purge()
		{
			for (int j = TweenList.Count - 1; j >= 0; --j)
			{
				BasicTween basicTween = TweenList[j];
				if (basicTween.Dead)
				{
					TweenList.Remove(basicTween);
				}
			}
		}


		public static void Add<T>(BasicTween<T> tween)
		{
			TweenList.Add(tween);
		}
		public static void Remove<T>(BasicTween<T> basicTween)
		{
			TweenList.Remove(basicTween);
		}
	}


	/// <summary>
	/// Each active instance calls TweenManager.Update, so two instances in a scene advance tweens
	/// twice per frame.
	/// </summary>
	public sealed class TweenTimer : MonoBehaviour
	{
		// Update is called once per frame
		void Update()
		{
			TweenManager.Update();
		}
	}
}
