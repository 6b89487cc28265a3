/*
 * Execute(string) writes the given code string to the Unity log with a prefix.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
    public class ScriptConsole
    {
        public T Execute<T>(string code)
        {
            return default(T);
        }

        public void Execute(string code)
        {
            Debug.Log("Executing \"" + code + "\"");
        }
    }
}
