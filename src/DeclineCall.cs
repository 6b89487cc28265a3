/*
 * Clicking this closes the phone call, but only while it rings.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

public class DeclineCall : MonoBehaviour
{
    void OnClick()
    {
        if (GameManager.Smartphone.isRinging) GameManager.Smartphone.CloseCall();
    }
}
