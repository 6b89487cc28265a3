/*
 * Creates SlotCount slot instances under Grid and then asks the grid to lay them out.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace Selnotor.Ghostcontrol.Interface
{
	public class CreateHQStorageUIElements : MonoBehaviour
	{
		public GameObject SlotPrefab;
		public int SlotCount;
		public UIGrid Grid;
		public string Suffix;
		
		void Start()
		{
			for (int i = 0; i < SlotCount; i++)
			{
				GameObject slot = (GameObject) Instantiate(SlotPrefab, Vector3.zero, Quaternion.identity);
				slot.transform.parent = Grid.transform;
				slot.transform.localScale = Vector3.one;
                slot.transform.localPosition -= new Vector3(0,0,0.1f);
				// The slot name is the zero-padded index plus Suffix: index 3 with Suffix "A"
				// gives "03A", and 100 gives "100A".
				slot.name = string.Format("{0:D2}", i) + Suffix;
			}
			Grid.repositionNow = true;
		}
	}
}
