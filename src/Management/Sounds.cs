namespace Selnotor.Ghostcontrol.Management
{
    /// <summary>
    /// The named interface sounds, keys of SoundManager's sound lookup.
    /// </summary>
    public enum Sounds
    {
        /// <summary>
        /// Members are SoundManager's lookup keys; renaming one changes which key callers use.
        /// </summary>
        PathNotFound,
        Cashout,
        GUIClick,
        NewNewspaper,
        PlaceTrap,
        CatchTrap,
        HQGate,
        Hangup,
        TurnPage,
        OnEquip,
        OnUnequip
    }
}
