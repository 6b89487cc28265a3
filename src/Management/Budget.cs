using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// the money now and what is left after the costs at the end of the week
	[System.Serializable]
	public class Budget {
		public GameObject Main;
		public UISprite BugetSack;
		public UILabel CurrentValue;
		public UILabel EndOfWeekValue;

		/// <summary>
		/// Refreshes the balance label and has Finances recompute the end-of-week trend.
		/// </summary>
		public void Update() {
			CurrentValue.text = GameManager.Finances.GetColoredMoneyText(GameManager.Finances.Balance);
			GameManager.Finances.UpdateTrend();
		}
	}
}
