/*
 * Plays numbered music tracks on the attached AudioSource and starts NextTrack again whenever
 * playback ends while looping is on. Tracks are switched by fading the volume to zero, restoring
 * it, and then letting Update start the next track.
 */
#region

using UnityEngine;

#endregion

namespace Selnotor.Ghostcontrol.Management
{
    [RequireComponent(typeof (AudioSource))]
    public class MusicLoop : MonoBehaviour
    {
        public AudioClip[] Tracks;
        public int StartTrack;
        public int NextTrack;
        public int CurrentTrack;

        private bool AutoFadeIn = false;

        public float TargetVolume = 0.5f;

        public bool AutoLoop = false;

        public bool IsFading { get; private set; }

        private void Start()
        {
            // Track numbers are one-based: StartTrack 1 plays Tracks[0].
            audio.clip = Tracks[StartTrack - 1];
            CurrentTrack = StartTrack;
            audio.Play();
        }

        private void Update()
        {
            if (!AutoLoop) return;
            // Update starts NextTrack only when nothing plays and no fade runs, so with NextTrack
            // equal to CurrentTrack the same clip repeats.
            if (audio.isPlaying) return;
            if (IsFading) return;
            audio.clip = Tracks[NextTrack - 1];
            CurrentTrack = NextTrack;
            audio.Play();
        }


        public void FadeOut()
        {
            IsFading = true;
            // The fade lasts as many seconds as the current volume, so a volume of 0.5 gives a
            // half-second fade; iTween then calls FadingDone by name.
            iTween.AudioTo(gameObject, iTween.Hash("volume", 0f, "time",
                GameManager.MusicLoop.GetComponent<AudioSource>().volume, "oncomplete", "FadingDone"));
        }

        private void FadingDone()
        {
            audio.Stop();
            if (GameManager.Savegames.ContainsGlobalSingleton("MusicVolume"))
            {
                audio.volume = GameManager.Savegames.GetGlobalSingleton<float>("MusicVolume");
            }
            else
            {
                audio.volume = TargetVolume;
            }
            IsFading = false;
            // Set only by FadeTo; after a plain FadeOut, playback resumes only if AutoLoop was
            // already on.
            if (AutoFadeIn)
            {
                Restart();
                AutoFadeIn = false;
            }
        }

        public void Restart()
        {
            audio.Stop();
            AutoLoop = true;
        }

        public void FadeTo(int track)
        {
            if (track == CurrentTrack)
            {
                return;
            }
            NextTrack = track;
            AutoFadeIn = true;
            FadeOut();
        }
    }
}
