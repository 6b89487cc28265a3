namespace Selnotor.Ghostcontrol.GameMechanics
{
    /// <summary>
    /// State of the wall toggle (GameManager.WallToggler): None shows the walls and hides only those in front of the hovered field
    /// </summary>
    public enum Wall
    {
        /// <summary>
        /// Values follow declaration order, so None is 0, the value of an unset Wall.
        /// </summary>
        None,
        Transparent,
        Invisible
    }
}
