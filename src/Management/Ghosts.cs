/*
 * Holds serializable prefab references: one field per ghost type in Ghosts and one per animal in
 * Animals. Neither class has behavior of its own; the fields are set from outside.
 */
using System;

using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	[Serializable]
	public class Ghosts
	{
		// Prefab references
		public GameObject HalloweenSpirit;
		public GameObject Spectre;
		public GameObject Poltergeist;
		public GameObject Slimeball;
		public GameObject Pest;
		public GameObject Pestling;
		public GameObject Firespirit;
		public GameObject Screamer;
		public GameObject Swarmling;
		public GameObject VoodooSpectre;
		public GameObject Lich;
		public GameObject Rattler;
		public GameObject Renderman;
		public GameObject Swarm;
		public GameObject MoppingMonk;
		public GameObject TeaRex;
		public GameObject FeebleApparition;
		public GameObject Ghoul;
	}
	
	[Serializable]
	public class Animals
	{
		// Prefab references
		public GameObject Cat;
		public GameObject Dog;
	}
}
