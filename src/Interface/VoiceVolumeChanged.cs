/*
 * Applies a voice slider value to the sound manager and saves it globally under VoiceVolume.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class VoiceVolumeChanged : MonoBehaviour
    {
        public void OnSliderChange(float val)
        {
            GameManager.SoundManager.VoiceVolume = val;
            GameManager.Savegames.SetGlobalSingleton("VoiceVolume", val);
        }
    }
}
