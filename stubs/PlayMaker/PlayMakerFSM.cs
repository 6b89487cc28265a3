// Stands in for PlayMaker's PlayMakerFSM: the component that runs a state machine on its object; it starts with the object, and SendEvent logs and records the event.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	Fsm fsm;

	public Fsm Fsm
	{
		get { return fsm ?? (fsm = new Fsm()); }
	}

	void Start()
	{
		Fsm.Start();
	}

	public void SendEvent(string eventName)
	{
		Debug.Log("PlayMakerFSM " + name + ": " + eventName);
		Fsm.Event(eventName);
	}
}
