/*
 * Closes the store that Store names. For the equipment and car stores it also clears StoreOpened,
 * sets normal game speed and plays a click.
 */
using UnityEngine;

using Selnotor.Ghostcontrol.Management;

using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Interface
{
    // the close button of a store opened by MarkerStore
    public class CloseStore : MonoBehaviour
    {
        public MarkerStore.StoreType Store;

        private void OnClick()
        {
            switch (Store)
            {
                case MarkerStore.StoreType.EquipmentStore:
                    GameManager.GuiReference.Stores.EquipmentStore.Hide();
                    break;
                case MarkerStore.StoreType.CarStore:
                    GameManager.GuiReference.Stores.CarStore.Hide();
                    break;
                case MarkerStore.StoreType.GasStation:
                    GameManager.GuiReference.Stores.GasStation.Close();
                    // The gas station returns instead of breaking, so here only its Close runs:
                    // StoreOpened, the game speed and the click sound are left untouched.
                    return;
            }

            GameManager.RemoveState(GameManager.GameState.StoreOpened);
            GameManager.GameTime.Speed = GameTime.SimulationSpeed.Normal;
            GameManager.PlayGUIClick();
        }
    }
}
