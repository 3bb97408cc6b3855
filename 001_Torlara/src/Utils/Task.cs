using System;
using System.Collections;
using UnityEngine;

namespace Torlara.Utils {
	/// <summary>
	/// Runs a routine as a coroutine on a hidden host object that survives scene loads, for classes
	/// that are not MonoBehaviours. Start does nothing while running; Stop ends the routine at once
	/// and for good.
	/// </summary>
	internal class Task {
		static CoroutineExecutor host;

		IEnumerator routine;
		Coroutine coroutine;
		bool running;
		bool stopped;

		internal Task(IEnumerator routine, bool autoStart = true) {
			this.routine = routine;
			if(autoStart) {
				Start();
			}
		}

		internal bool Running { get { return running; } }

		internal void Start() {
			if(running || stopped) return;
			if(host == null) {
				host = new GameObject("TorlaraTaskHost").AddComponent<CoroutineExecutor>();
			}
			running = true;
			coroutine = host.StartCoroutine(Step());
		}

		internal void Stop() {
			if(stopped) return;
			stopped = true;
			running = false;
			if(coroutine != null && host != null) {
				host.StopCoroutine(coroutine);
			}
		}

		/// <summary>
		/// Steps the routine itself, so an exception ends the task (logged) instead of leaving it
		/// marked as running.
		/// </summary>
		IEnumerator Step() {
			while(!stopped) {
				bool more;
				try {
					more = routine.MoveNext();
				} catch(Exception e) {
					Console.Error("Task ended by an error: " + e);
					more = false;
				}
				if(!more || stopped) break;
				yield return routine.Current;
			}
			running = false;
		}
	}
}
