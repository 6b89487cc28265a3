/*
 * Stores the UILabel of the first instance to run Start in a static field; later instances leave
 * it unchanged.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class DisplayGameAndDBVersion : MonoBehaviour 
	{
		void Start()
		{
			if(versions == null)
			{
				versions = (UILabel)this.GetComponent<UILabel>();
			}
		}

		public static UILabel versions = null;
	}
}
