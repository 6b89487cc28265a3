// Stands in for the Unity engine: UnityEngine.MissingReferenceException, thrown on use of a destroyed object.
using System;

namespace UnityEngine
{
	public class MissingReferenceException : SystemException
	{
		public MissingReferenceException(string message) : base(message)
		{
		}
	}
}
