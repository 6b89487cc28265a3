/*
 * Tracks open hunter inventory windows by hunter name and keeps their depth order. Each refresh
 * spreads the parent's direct children along z, and a window brought to the front is moved ahead
 * of all of them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Management
{
	[System.Serializable]
	public class GUIInventory
	{
		public GameObject HunterInventoryPrefab;
		public GameObject HunterInventorySlotPrefab;
		public GameObject HunterInventoryParent;
		public Dictionary<string, GameObject> OpenWindows = new Dictionary<string, GameObject> ();
		
		/// <summary>
		/// Dictionary.Add throws if a window is already registered under that hunter name.
		/// </summary>
		public void AddWindow(string hunterName, GameObject window) {
			OpenWindows.Add (hunterName, window);
			UpdateChildZOrder ();
		}
		public void BringToFront(string hunterName) {
			UpdateChildZOrder ();
			var position = OpenWindows [hunterName].transform.localPosition;
			position.z = -100;
			OpenWindows [hunterName].transform.localPosition = position;
		}
		public void BringToFront(GameObject window) {
			foreach (var item in OpenWindows.Where(item => item.Value == window))
			{
				BringToFront(item.Key);
			}
		}
		/// <summary>
		/// Children get z = -5, -10, -15 and so on, in child order. BringToFront then sets its own
		/// window to -100, ahead of the rest.
		/// </summary>
		private void UpdateChildZOrder() {
			var list = GameObjectHelper.GetAllChildren (GameManager.GuiReference.HunterInventories.HunterInventoryParent, GameObjectHelper.ChildListMode.SingleLayer);
			for (var i = 0; i < list.Count; i++) {
				var pos = list[i].transform.localPosition;
				pos.z = (i+1) * -5;
				list[i].transform.localPosition = pos;
			}
		}
		/// <summary>
		/// This overload only unregisters the window; unlike the name overload, it does not destroy
		/// the window object.
		/// </summary>
		public void RemoveWindow(GameObject window) {
			// Get all matching items
			var key = OpenWindows.Where(item => item.Value == window).Select(item => item.Key).ToList();
			// Remove them
			foreach (var item in key) {
				OpenWindows.Remove(item);
			}
		}
		public void RemoveWindow(string hunterName) {
			GameObject.Destroy(OpenWindows[hunterName]);
			OpenWindows.Remove (hunterName);
		}
		public void CloseAll() {
			// The keys are copied first because RemoveWindow changes the dictionary during the
			// loop.
			var keys = OpenWindows.Keys.ToList();
			foreach (var key in keys) {
				RemoveWindow(key);
			}
		}
	}
}
