/*
 * Applies a sound-effect slider value to the sound manager and the shared audio source, and saves
 * it globally under SFXVolume.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class SFXVolumeChanged : MonoBehaviour
    {
        public void OnSliderChange(float val)
        {
            GameManager.SoundManager.SoundEffectVolume = val;
            GameManager.Savegames.SetGlobalSingleton("SFXVolume", val);
            //update the sound effect audio source
            GameManager.AudioSource.volume = val;
        }
    }
}
