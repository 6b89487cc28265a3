/*
 * Switches to this object's cursor type while the mouse is over it and resets to the default
 * cursor when the mouse leaves.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class CustomCursor : MonoBehaviour
    {
        public CursorType Cursor;
        
        void OnMouseEnter()
        {
            GameManager.CursorManager.ChangeCursor(Cursor, APVariation.None);
        }

        void OnMouseExit()
        {
            GameManager.CursorManager.ResetToDefault();
        }
    }
}
