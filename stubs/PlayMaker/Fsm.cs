// Stands in for PlayMaker's Fsm: the runtime of one state machine. The machines themselves are editor assets that are not here, so it records whether it runs and the events it was sent.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		readonly List<string> events = new List<string>();

		public bool Started { get; private set; }

		/// <summary>The events sent to this machine, oldest first.</summary>
		public IList<string> ReceivedEvents
		{
			get { return events; }
		}

		public void Start()
		{
			Started = true;
		}

		public void Stop()
		{
			Started = false;
		}

		public void Event(string eventName)
		{
			events.Add(eventName);
		}
	}
}
