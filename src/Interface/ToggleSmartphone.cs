/*
 * Slides the smartphone panel in and out by tweening its parent's local y between -300 and 0 over
 * 0.5 seconds, and tracks the state in Visible. A click toggles the panel and first hangs up a
 * ringing call. Hide and FadeOut do nothing while the phone rings, and also before the game
 * starts. ForceFadeOut slides the panel out without any checks.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class ToggleSmartphone : MonoBehaviour
	{
		[HideInInspector] public bool Visible = false;

		private void Start()
		{
			// Counts as shown once started, so the first click fades out.
			Visible = true;
		}
		public void Show()
		{
			if (!Visible) {
				FadeIn(0.5f);
				Visible = true;
			}
		}
		public void Hide()
		{
			if (!Management.GameManager.ContainsState(Management.GameManager.GameState.GameStarted))
				return;
			if (Management.GameManager.Smartphone.isRinging)
				return;
			if (Visible)
			{
				FadeOut(0.5f);
				Visible = false;
			}
		}
		private void OnClick()
		{
			// Ignores a click raised by the Return key on the frame the key is pressed or
			// released.
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyUp(KeyCode.Return))
				return;

			// CloseCall clears isRinging, so the fade-out below is not blocked.
			if (Management.GameManager.Smartphone.isRinging)
				Management.GameManager.Smartphone.CloseCall();

			if (Visible)
				FadeOut(0.5f);
			else
				FadeIn(0.5f);

			Visible = !Visible;
		}

		private void FadeIn(float f)
		{
			// The tween starts from the parent's current y, so a fade begun mid-slide continues
			// from there.
			iTween.ValueTo(gameObject, iTween.Hash("from", transform.parent.localPosition.y, "to", 0, "time", f, "onupdate", "UpdatePosition", "easetype", iTween.EaseType.easeInOutSine));
			Management.GameManager.GuiReference.MainGui.Smartphone.Arrow.spriteName = "GUI-Smartphone-Open";
		}
		public void FadeOut(float f)
		{
			if (Management.GameManager.ContainsState(Management.GameManager.GameState.GameStarted))
			{
				if (Management.GameManager.Smartphone.isRinging)
					return;

				iTween.ValueTo(gameObject, iTween.Hash("from", transform.parent.localPosition.y, "to", -300, "time", f, "onupdate", "UpdatePosition", "easetype", iTween.EaseType.easeInOutSine));
				Management.GameManager.GuiReference.MainGui.Smartphone.Arrow.spriteName = "GUI-Smartphone-Close";
			}
		}

		public void ForceFadeOut(float f)
		{
			iTween.ValueTo(gameObject, iTween.Hash("from", transform.parent.localPosition.y, "to", -300, "time", f, "onupdate", "UpdatePosition", "easetype", iTween.EaseType.easeInOutSine));
			Management.GameManager.GuiReference.MainGui.Smartphone.Arrow.spriteName = "GUI-Smartphone-Close";
		}

		/// <summary>
		/// Receives each tweened value and moves only the parent's y.
		/// </summary>
		private void UpdatePosition(float val)
		{
			transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, val, transform.parent.localPosition.z);
		}
	}
}
