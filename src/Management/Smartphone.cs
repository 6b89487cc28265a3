using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// the pages of the smartphone; Interface.Smartphone is the phone that rings
	[System.Serializable]
	public class Smartphone {
		public enum SmartphonePage {
			Home,
			News,
			Call,
			Hangup
		}

		public GameObject HomePage;
		public GameObject NewsPage;
		public GameObject CallPage;
		public GameObject HangupPage;
		public UISprite Arrow;
		public NewspaperContent NewspaperContent = new NewspaperContent();
		public NewspaperControls NewspaperControls = new NewspaperControls();

		SmartphonePage _currentPage = SmartphonePage.Home;
		SmartphonePage _previousPage = SmartphonePage.Home;

		/// <summary>
		/// Only Home and News are stored as the previous page, so SwitchBack never lands on Call or
		/// Hangup. ShowOnly runs even when page is already current, which shows a page that
		/// HidePage hid.
		/// </summary>
		public void SwitchPage(SmartphonePage page, bool animate) {
			if (page != _currentPage) {
				// a call goes back to the page under it, not to another call page
				if (_currentPage == SmartphonePage.Home || _currentPage == SmartphonePage.News)
					_previousPage = _currentPage;
				_currentPage = page;
			}
			ShowOnly(page);
		}

		/// <summary>
		/// _currentPage is left unchanged, so a later SwitchPage to the same page shows it again.
		/// </summary>
		public void HidePage(SmartphonePage page) {
			GetPage(page).SetActive(false);
		}

		// back to the page that was open before the call (a call ends)
		public void SwitchBack() {
			_currentPage = _previousPage;
			ShowOnly(_currentPage);
		}

		/// <summary>
		/// Every enum value is visited, so all four page objects must be assigned, and a new page
		/// needs a GetPage case.
		/// </summary>
		void ShowOnly(SmartphonePage page) {
			foreach (SmartphonePage other in System.Enum.GetValues(typeof(SmartphonePage)))
				GetPage(other).SetActive(other == page);
		}

		GameObject GetPage(SmartphonePage page) {
			switch (page) {
				case SmartphonePage.Home:
					return HomePage;
				case SmartphonePage.News:
					return NewsPage;
				case SmartphonePage.Call:
					return CallPage;
				case SmartphonePage.Hangup:
					return HangupPage;
				default:
					throw new System.ArgumentOutOfRangeException("page");
			}
		}
	}
}
