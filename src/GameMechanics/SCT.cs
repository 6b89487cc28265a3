using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	/// <summary>
	/// Spawns scrolling combat text under the main GUI and keeps, per category, the last position
	/// and expiry time so overlapping texts stack.
	/// </summary>
	public class SCT
	{
		private float lastHunterSCTTime;
		private Vector3 lastHunterSCTPosition;

		private float lastGhostSCTTime;
		private Vector3 lastGhostSCTPosition;

		private float lastMouseSCTTime;
		private Vector3 lastMouseSCTPosition;

		public SCT()
		{
			lastMouseSCTPosition = new Vector3(0, 0, 0);
			lastHunterSCTPosition = new Vector3(0, 0, 0);
			lastGhostSCTPosition = new Vector3(0, 0, 0);
		}

		/// <summary>
		/// Displays a scrolling combat text at the mouse position.
		/// </summary>
		/// <param name="obj">The UILabel object of the scrolling combat text that should be displayed.</param>
		/// <param name="duration">How long the scrolling combat text should be visible.</param>
		public void HUDText(object obj, Color color, float duration = 1.0f)
		{
			// Mouse position goes through the GUI camera so the text appears under the cursor.
			Camera cam = Management.GameManager.GuiReference.GUIMain.GetComponent<Camera>();
			Vector3 mPos = Input.mousePosition;
			mPos = cam.ScreenToWorldPoint(mPos);

			this.HUDText(obj, mPos, color, duration);
		}

		/// <summary>
		/// Displays a scrolling combat text at a given position.
		/// </summary>
		/// <param name="obj">The UILabel object of the scrolling combat text that should be displayed.</param>
		/// <param name="position">The position where this scrolling combat text should be displayed.</param>
		/// <param name="duration">How long the scrolling combat text should be visible.</param>
		public void HUDText(object obj, Vector3 position, Color color, float duration = 1.0f)
		{
			// Setting the world position before parenting keeps the on-screen spot, because
			// Unity's parent setter preserves world position.
			GameObject hudObject = (GameObject)MonoBehaviour.Instantiate(Management.GameManager.GuiReference.HudTextPrefab, Vector3.zero, Quaternion.identity);
			
			hudObject.transform.position = position;
			hudObject.transform.parent = Management.GameManager.GuiReference.GUIMain.transform;
			hudObject.transform.localPosition = new Vector3(hudObject.transform.localPosition.x, hudObject.transform.localPosition.y, hudObject.transform.localPosition.z);
			// Reparenting rescales the object to keep its world size, so the scale is reset
			// afterwards.
			hudObject.transform.localScale = Vector3.one;
			
			HUDText hudText = hudObject.GetComponent<HUDText>();
			hudText.Add(obj, color, duration);

			// The text outlives its display time, e.g. duration 1 with an animation setting of 0.5
			// is destroyed after 1.6 seconds.
			MonoBehaviour.Destroy(hudObject, duration * 1.1f + Management.GameManager.Settings.GetFloat("HUDTextAnimationDuration"));
		}

		/// <summary>
		/// Only "ghost" and "hunter" stack: while the previous text of that category is alive, each
		/// new one sits 5 units below the last. Other categories are not stacked. category must not
		/// be null.
		/// </summary>
		public void HUDTextTransformed(object obj, Vector3 position, Color color, string category, float duration = 1.0f) {
			if (category.Equals("ghost")) {
				if (Time.time <= lastGhostSCTTime) {
					lastGhostSCTPosition.y -= 5;
					position.y = lastGhostSCTPosition.y;
				} else {
					lastGhostSCTPosition = new Vector3(position.x, position.y, position.z);
				}
				// Expiry uses the same formula as the destroy delay in HUDText.
				lastGhostSCTTime = Time.time + duration * 1.1f + Management.GameManager.Settings.GetFloat("HUDTextAnimationDuration");
			} else if (category.Equals("hunter")) {
				if (Time.time <= lastHunterSCTTime) {
					lastHunterSCTPosition.y -= 5;
					position.y = lastHunterSCTPosition.y;
				} else {
					lastHunterSCTPosition = new Vector3(position.x, position.y, position.z);
				}
				lastHunterSCTTime = Time.time + duration * 1.1f + Management.GameManager.Settings.GetFloat("HUDTextAnimationDuration");
			}
			
			// Moves the position from the main camera into the GUI camera's world space, which
			// HUDText expects.
			position = Management.GameManager.GuiReference.GUIMain.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(position));
			this.HUDText(obj, position, color, duration);
		}
	}
}
