/*
 * Holds a single hunter index as a plain data object, not a Unity component.
 */
namespace Selnotor.Ghostcontrol.Management
{
    public class Selection
    {
        public int HunterIndex;
    }
}
