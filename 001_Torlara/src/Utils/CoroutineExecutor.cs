using System;
using System.Collections;
using UnityEngine;

namespace Torlara.Utils {
	/// <summary>
	/// Hosts the coroutine of one CoRoutine on its own object, kept across scene loads.
	/// </summary>
	internal class CoroutineExecutor : MonoBehaviour {
		IEnumerator method;
		bool executing;
		bool terminated;

		void Awake() {
			DontDestroyOnLoad(gameObject);
		}

		/// <summary>
		/// Stores the routine; Execute starts it.
		/// </summary>
		internal void SetCoroutineMethod(IEnumerator method) {
			this.method = method;
		}

		/// <summary>
		/// onDone runs once, when the routine completes; a second call while running is ignored.
		/// </summary>
		internal void Execute(Action<bool> onDone) {
			if(executing || terminated) return;
			executing = true;
			StartCoroutine(Run(onDone));
		}

		IEnumerator Run(Action<bool> onDone) {
			while(!terminated && method.MoveNext()) {
				yield return method.Current;
			}
			executing = false;
			if(!terminated) {
				onDone(true);
			}
		}

		/// <summary>
		/// Stops the routine without calling onDone and destroys the host object.
		/// </summary>
		internal void Terminate() {
			if(terminated) return;
			terminated = true;
			StopAllCoroutines();
			Destroy(gameObject);
		}
	}
}
