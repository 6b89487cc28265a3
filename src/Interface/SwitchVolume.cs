/*
 * On click, turns a music, sound-effect or voice channel fully off or fully on and moves the
 * matching options slider to the same value.
 */
using System;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class SwitchVolume : MonoBehaviour
    {
        #region Nested Types

        #region Enums

        public enum AudioSourceType
        {
            Music,
            SFX,
            Voice
        }

        public enum Mode
        {
            Off,
            On
        }

        #endregion

        #endregion

        #region Fields

        public AudioSourceType Target;

        public Mode mode;

        #endregion

        #region Methods

        void OnClick()
        {
            // Off maps to volume 0 and On to volume 1; an undefined Mode value throws.
            float targetVolume;
            switch (mode)
            {
                case Mode.Off:
                    targetVolume = 0.0f;
                    break;
                case Mode.On:
                    targetVolume = 1.0f;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Music sets the music loop's audio source directly, SFX updates the shared audio
            // source and the sound manager, and Voice goes only through the sound manager. None of
            // these branches saves the value itself.
            switch (Target)
            {
                case AudioSourceType.Music:
                    GameManager.MusicLoop.GetComponent<AudioSource>().volume = targetVolume;
                    GameManager.GuiReference.Options.MusicVolume.sliderValue = targetVolume;
                    break;
                case AudioSourceType.SFX:
                    GameManager.AudioSource.volume = targetVolume;
                    GameManager.GuiReference.Options.SoundVolume.sliderValue = targetVolume;
                    GameManager.SoundManager.SoundEffectVolume = targetVolume;
                    break;
                case AudioSourceType.Voice:
                    GameManager.GuiReference.Options.VoiceVolume.sliderValue = targetVolume;
                    GameManager.SoundManager.VoiceVolume = targetVolume;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion
    }
}
