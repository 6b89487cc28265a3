/*
 * Groups the headquarters' team and equipment menus; Hide closes both of them together.
 */
namespace Selnotor.Ghostcontrol.Management
{
	// the menus of the headquarter
	[System.Serializable]
	public class HQGUI {
		public HQTeamManagement TeamManagement = new HQTeamManagement();
		public HQEquip EquipmentManagement = new HQEquip();

		public void Hide() {
			TeamManagement.Hide();
			EquipmentManagement.Hide();
		}
	}
}
