/*
 * Applies a music slider value at once to the music loop's audio source and fade target, and saves
 * it globally under MusicVolume.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class MusicVolumeChanged : MonoBehaviour
    {
        public void OnSliderChange(float val)
        {
            //Update volume for fade in / fade out sounds
            GameManager.MusicLoop.TargetVolume = val;
            GameManager.MusicLoop.GetComponent<AudioSource>().volume = val;
            GameManager.Savegames.SetGlobalSingleton("MusicVolume", val);
        }
    }
}
