/*
 * Lets the player answer a ringing smartphone by clicking or pressing Space; both paths check
 * isRinging before accepting.
 */
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using UnityEngine;

public class AcceptCall : MonoBehaviour
{

    /// <summary>
    /// Accepts only while the phone rings, so clicking when it is silent does nothing.
    /// </summary>
    private void OnClick()
    {
        if(GameManager.Smartphone.isRinging)
            GameManager.Smartphone.AcceptCall();
    }

    private void Update()
    {
        if(GameManager.Smartphone.isRinging)
            if(Input.GetKeyDown(KeyCode.Space))
                GameManager.Smartphone.AcceptCall();
    }
}
