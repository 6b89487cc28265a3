/*
 * Plays one-shot audio clips at the main camera's position, with the volume taken from a sound
 * group. It also keeps caches of clips that are loaded by name from Resources. Clips assigned
 * directly are played as given, or looked up through the Sounds enum in a table built in Start.
 * Name arrays are loaded lazily into short-keyed dictionaries, where a base uuid chosen by the
 * caller plus the array index forms the key. ClearCache unloads and empties all seven cache
 * dictionaries, and Start must have run before Play2DSound(Sounds) is used.
 */
using System;
using System.Collections.Generic;
using Selnotor.Ghostcontrol.Entities;
using Garvetra.Helper;
using UnityEngine;
using HutongGames.PlayMaker;

namespace Selnotor.Ghostcontrol.Management
{
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// Joined directly in front of each clip name before Resources.Load, so it must carry its
        /// own trailing separator. For example, "Audio/" plus "Step1" loads "Audio/Step1".
        /// </summary>
        public string AudioResourcePath;
        public AudioClip PathNotFoundSound;
        public AudioClip Cashout;
        public AudioClip GUIClick;
        public AudioClip NewNewspaper;
        public AudioClip PlaceTrap;
        public AudioClip TrapCatch;
        public AudioClip PickupTrap;
        public AudioClip TrapCatchFailed;
        public AudioClip HQGate;
        public AudioClip Hangup;
        public AudioClip HunterPanic;
        public AudioClip HunterPanicFemale;
        public AudioClip WeaponBasic;
        public AudioClip WeaponElektroshocker;
        public AudioClip WeaponExplosion;
        public AudioClip WeaponPusher;
        public AudioClip WeaponStaubsauger;
        public AudioClip WeaponSucker;
        public AudioClip WeaponArtillery;
        public AudioClip WeaponLongRanged;
        public AudioClip WeaponFork;
        public AudioClip WeaponCombi;
        public AudioClip UseSensor;
        public AudioClip enterScene;
        public AudioClip lightOn;
        public AudioClip lightOff;
        public AudioClip TurnPage;
        public AudioClip EquipItem;
        public AudioClip UnequipItem;

        /// <summary>
        /// The string arrays in this class hold resource names relative to AudioResourcePath, for
        /// use with the string-based CacheSound and Play methods.
        /// </summary>
        public string[] ShoutOutsDEU;
        public string[] ShoutOutsENG;
        public string[] ShoutOutsFRA;

        //Shoutouts
        public Dictionary<short, AudioClip> PreloadedShoutOuts = new Dictionary<short, AudioClip>();
        public AudioClip RendermanRauschen;
        public string[] SwarmAttack;
        public string[] SwarmHit;
        public string[] SwarmDiscovered;
        public string[] SlimeballAttack;
        public string[] SlimeballHit;
        public string[] ScreamerAttack;
        public string[] ScreamerHit;
        public string[] ScreamerAufgesaugt;
        public string[] LichAttack;
        public string[] LichHit;
        public string[] LichSummon;
        public string[] FireSpiritAttack;
        public string[] FireSpiritHit;
        public string[] FireSpiritDiscovered;
        public string[] SpectreAttack;
        public string[] SpectreHit;
        public string[] HalloweenSpiritAttack;
        public string[] HalloweenSpiritHit;
        public string[] PoltergeistAttack;
        public string[] PoltergeistHit;
        public string[] SuckedNeutral;
        public string[] SuckedDark;
        public string[] RattlerHit;
        public string[] FeebleApparitionHit;
        public string[] FeebleApparitionAttack;
        public string[] FeebleApparitionDiscovered;

        /// <summary>
        /// These caches are keyed by uuid plus index. Name arrays that share one dictionary need
        /// base uuid ranges that do not overlap, otherwise a later array gets the clips cached for
        /// an earlier one.
        /// </summary>
        public Dictionary<short, AudioClip> PreloadedAttack = new Dictionary<short, AudioClip>();
        public Dictionary<short, AudioClip> PreloadedHit = new Dictionary<short, AudioClip>();
        public Dictionary<short, AudioClip> PreloadedDiscovered = new Dictionary<short, AudioClip>();
        public Dictionary<short, AudioClip> PreloadedQuasseln = new Dictionary<short, AudioClip>();

        /// <summary>
        /// FurnitureDestruction needs at least four entries, because PlayDestroySound indexes up to
        /// 3.
        /// </summary>
        public AudioClip[] Monk;
        public AudioClip[] OpenDoor;
        public AudioClip[] CloseDoor;
        public AudioClip[] FurnitureDestruction;

        public AudioClip hitWall;
        public AudioClip ghostDamagesHouse;

        //Player Foodsteps
        public string[] footstepsCarpet;
        public string[] footstepsGrass;
        public string[] footstepsWood;
        public string[] footstepsPVC;
        public string[] footstepsGravel;
        public string[] footstepsStone;
        public AudioClip footsteps;
        public Dictionary<short, AudioClip> PreloadedFoodsteps = new Dictionary<short, AudioClip>();

        public AudioClip SmartPhoneCallIncoming;
        public AudioClip[] CarStartLondon;
        public AudioClip[] CarRideLondon;
        public AudioClip Tanken;
        public AudioClip FireHunter;

        public AudioClip SummonedGhostDestroyed;
        public string[] PestlingAttack;
        public string[] PestlingHit;
        public string[] PestlingDiscovered;
        public string[] PoltergeistDiscovered;
        public string[] Quasseln;
        public string[] RattlerDiscovered;
        public string[] RattlerAttack;
        public string[] SlimeballDiscovered;

        public Dictionary<short, AudioClip> PreloadedSucked = new Dictionary<short, AudioClip>();

        public AudioClip Objective;
        public AudioClip Achievement;
        public AudioClip Nitro;

        public AudioSource driveSound;
        public AudioSource SmartPhoneSounds;

        /// <summary>
        /// These volumes are hidden from the inspector and start at 0, so every sound plays
        /// silently until a value is assigned.
        /// </summary>
        [HideInInspector]
        public float SoundEffectVolume;
        [HideInInspector]
        public float VoiceVolume;

        /// <summary>
        /// Filled in Start with eleven entries. Any other Sounds value makes Play2DSound(Sounds)
        /// throw KeyNotFoundException, and the lookup is null before Start runs.
        /// </summary>
        private Dictionary<Sounds, AudioClip> SoundLookup;

        void Start()
        {
            SoundLookup = new Dictionary<Sounds, AudioClip>
            {
                {Sounds.PathNotFound,       PathNotFoundSound},
                {Sounds.Cashout,            Cashout},
                {Sounds.GUIClick,           GUIClick},
                {Sounds.NewNewspaper,       NewNewspaper},
                {Sounds.PlaceTrap,          PlaceTrap},
                {Sounds.CatchTrap,          TrapCatch},
                {Sounds.HQGate,             HQGate},
                {Sounds.Hangup,             Hangup},
                {Sounds.TurnPage,            TurnPage},
                {Sounds.OnEquip,            EquipItem},
                {Sounds.OnUnequip,            UnequipItem}
            };

            // Adds two new AudioSource components to this object, replacing any references
            // assigned in the inspector.
            driveSound = gameObject.AddComponent<AudioSource>();
            SmartPhoneSounds = gameObject.AddComponent<AudioSource>();
        }

        public void Play2DSound(AudioClip clip, SoundGroup group)
        {
            // Playing at the camera puts the source where the listener is, so the clip sounds the
            // same wherever the action happens. Camera.main must exist.
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, GetSoundGroupLanguage(group));
        }

        public void PlayRandom2DSound(AudioClip[] clip, SoundGroup group)
        {
            // Random.Range with int arguments excludes the upper bound, giving an index from 0 to
            // Length-1. An empty array gives index 0 and throws IndexOutOfRangeException.
            AudioSource.PlayClipAtPoint(clip[UnityEngine.Random.Range(0, clip.Length)], Camera.main.transform.position, GetSoundGroupLanguage(group));
        }

        public AudioClip CacheSound(string clip, short uuid, ref Dictionary<short, AudioClip> preload)
        {
            // A hit returns the cached clip without reloading. On a miss the result of
            // Resources.Load is stored even when it is null, and later calls return that cached
            // null.
            if (preload.ContainsKey(uuid))
                return preload[uuid];

            preload.Add(uuid, Resources.Load<AudioClip>(AudioResourcePath + clip));
            return preload[uuid];
        }

        public void CacheSound(string[] clip, ref Dictionary<short, AudioClip> preload)
        {
            // Uses base uuid 0, so the clips take keys 0 to Length-1.
            CacheSound(clip, ref preload, 0);
        }

        public void CacheSound(string[] clip, ref Dictionary<short, AudioClip> preload, short uuid)
        {
            // The key for entry i is (short)(uuid + i). For example, uuid 100 with three names
            // yields keys 100, 101 and 102.
            for (short i = 0; i < clip.Length; i++)
            {
                // Stops at the first key already present, without loading any of the names after
                // it.
                if (preload.ContainsKey((short)(uuid + i)))
                    return;

                preload.Add((short)(uuid + i), Resources.Load<AudioClip>(AudioResourcePath + clip[i]));
            }
        }

        public void Play2DSound(string clip, short uuid, ref Dictionary<short, AudioClip> preload, SoundGroup group)
        {
            // Uses the same lazy load as CacheSound and then plays the cached clip.
            if (!preload.ContainsKey(uuid))
            {
                preload.Add(uuid, Resources.Load<AudioClip>(AudioResourcePath + clip));
            }
            AudioSource.PlayClipAtPoint(preload[uuid], Camera.main.transform.position, GetSoundGroupLanguage(group));
        }

        public void PlayRandom2DSound(string[] clip, ref Dictionary<short, AudioClip> preload, SoundGroup group = SoundGroup.Effects)
        {
            PlayRandom2DSound(clip, ref preload, 0, group);
        }

        public void PlayRandom2DSound(string[] clip, ref Dictionary<short, AudioClip> preload, short uuid, SoundGroup group = SoundGroup.Effects)
        {
            // Only the randomly chosen name is loaded, so each clip in the array is loaded the
            // first time it is drawn.
            var i = (short)UnityEngine.Random.Range(0, clip.Length);

            if (!preload.ContainsKey((short) (uuid + i)))
            {
                preload.Add((short) (uuid + i), Resources.Load<AudioClip>(AudioResourcePath + clip[i]));
            }
            AudioSource.PlayClipAtPoint(preload[(short) (uuid + i)], Camera.main.transform.position,GetSoundGroupLanguage(group));
        }

        public void ClearCache()
        {
            ClearCache(ref PreloadedShoutOuts);
            ClearCache(ref PreloadedAttack);
            ClearCache(ref PreloadedDiscovered);
            ClearCache(ref PreloadedFoodsteps);
            ClearCache(ref PreloadedHit);
            ClearCache(ref PreloadedQuasseln);
            ClearCache(ref PreloadedSucked);
        }

        public void ClearCache(ref Dictionary<short,AudioClip> preload)
        {
            // The dictionary is cleared only after the loop, so the key collection is not modified
            // while it is being enumerated.
            foreach (short key in preload.Keys)
            {
                Resources.UnloadAsset(preload[key]);
            }
            preload.Clear();
        }

        public void Play2DSound(Sounds sound, SoundGroup group = SoundGroup.Effects)
        {
            Play2DSound(SoundLookup[sound], group);
        }

        public void PlayDestroySound(DecorationValue.DecorationType decoType)
        {
            // Maps the material to a slot in FurnitureDestruction: Metal 0, Wood 1, Electro 2,
            // Glass 3. Any other type throws ArgumentOutOfRangeException before anything plays.
            int index;
            switch (decoType)
            {
                case DecorationValue.DecorationType.Electro:
                    index = 2;
                    break;
                case DecorationValue.DecorationType.Glass:
                    index = 3;
                    break;
                case DecorationValue.DecorationType.Wood:
                    index = 1;
                    break;
                case DecorationValue.DecorationType.Metal:
                    index = 0;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("decoType");
            }
            Play2DSound(FurnitureDestruction[index], SoundGroup.Effects);
        }

        /// <summary>
        /// Returns the volume used for a group: SoundEffectVolume for Effects and VoiceVolume for
        /// Voice. Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        public float GetSoundGroupLanguage(SoundGroup group)
        {
            switch (group)
            {
                case SoundGroup.Effects:
                    return SoundEffectVolume;
                case SoundGroup.Voice:
                    return VoiceVolume;
                default:
                    throw new ArgumentOutOfRangeException("group");
            }
        }
    }
}
