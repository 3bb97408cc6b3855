// Stand-in for the Unity engine (UnityEngine), written for this project: game time follows the real clock,
// scaled by timeScale, and is taken at the start of each frame.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.time; } }

		public static float deltaTime { get { return Engine.deltaTime; } }

		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}
}
