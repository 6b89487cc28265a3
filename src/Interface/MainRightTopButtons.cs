/*
 * Steps the newspaper one article back or forward on click, and plays the page sound and reopens
 * the news only when the index has actually changed.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class BrowseNewspaperArticles : MonoBehaviour
	{
		public enum BrowseDirection
		{
			Backward,
			Forward
		}

		public BrowseDirection Direction;

		private void OnClick()
		{
			int lastIndex = Management.GameManager.Newspaper.CurrentEntryIndex;

			Management.GameManager.Newspaper.CurrentEntryIndex += Direction == BrowseDirection.Forward ? 1 : -1;

			// If the assignment leaves the index as it was, nothing is played or redrawn.
			if (lastIndex != Management.GameManager.Newspaper.CurrentEntryIndex)
			{
				Management.GameManager.SoundManager.Play2DSound(Management.Sounds.TurnPage);
				Management.GameManager.Newspaper.OpenNews();
			}
		}
	}
}
