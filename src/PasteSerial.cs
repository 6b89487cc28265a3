using UnityEngine;
using System.Reflection;
using System;

public class PasteSerial : MonoBehaviour
{
    public UIInput input;

    /// <summary>
    /// Replaces the input text with the clipboard contents. This throws if the clipboard property
    /// cannot be found.
    /// </summary>
    public void OnClick()
    {
        input.text = ClipboardHelper.clipBoard;
    }
}
    
public class ClipboardHelper
{
    // Internal member to keep track of the internal "systemCopyBuffer" property and avoid repeated calls to Type.GetProperty()
    private static PropertyInfo m_systemCopyBufferProperty = null;

    // Internal function returning the internal "systemCopyBuffer" property
    private static PropertyInfo GetSystemCopyBufferProperty()
    {
        if (m_systemCopyBufferProperty == null)
        {
            Type T = typeof(UnityEngine.GUIUtility);
            // The property is static and non-public, so these flags are required, and get and set
            // pass a null target.
            m_systemCopyBufferProperty = T.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);

            // Throwing here means every later clipboard read or write throws too.
            if (m_systemCopyBufferProperty == null)
                throw new Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
        }

        return m_systemCopyBufferProperty;
    }

    // The actual property that can be used for clipboard access
    public static string clipBoard
    {
        get
        {
            PropertyInfo P = GetSystemCopyBufferProperty();
            return (string)P.GetValue(null, null);
        }
        set
        {
            PropertyInfo P = GetSystemCopyBufferProperty();
            P.SetValue(null, value, null);
        }
    }
}
