/*
 * When clicked, passes this component's inspector-set difficulty string, unchanged, to the hunter
 * selection's SelectDifficulty.
 */
using UnityEngine;

using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Management;

using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Interface
{
    public class HunterSelectionDifficulty : MonoBehaviour
    {
        public string difficulty;

        private void OnClick()
        {            
            GameManager.GuiReference.HunterSelection.SelectDifficulty(difficulty);
        }
    }
}
