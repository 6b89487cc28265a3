namespace Selnotor.Ghostcontrol.Management
{
    /// <summary>
    /// The volume group a sound is played with (see SoundManager.GetSoundGroupLanguage).
    /// </summary>
    public enum SoundGroup
    {
        /// <summary>
        /// Effects reads SoundEffectVolume and is SoundManager's default group.
        /// </summary>
        Effects,
        Voice
    }
}
