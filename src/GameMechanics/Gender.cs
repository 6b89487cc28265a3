/*
 * Names two genders, pinned to the integer values 0 and 1.
 */
namespace Selnotor.Ghostcontrol.GameMechanics
{
    public enum Gender
    {
        Male = 0,
        Female = 1
    }
}
