// Stands in for the Unity engine: UnityEngine.AsyncOperation, a level load that the host carries out.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}
	}
}
