using System.Collections;

namespace Torlara.Utils {
	/// <summary>
	/// A CoRoutine under the name the SDK's classes use: each task runs on its own executor object.
	/// </summary>
	internal class Task : CoRoutine {
		internal Task(IEnumerator routine, bool autoStart = true) : base(routine, autoStart) { }
	}
}
