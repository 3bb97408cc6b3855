using System;
using System.Text;
using System.Collections;
using UnityEngine;

namespace Torlara.Utils {
	/// <summary>An extensible coroutine system for multithreading/scheduling independent of Unity's coroutine mechanism.</summary>
	/// 
	///<example>
	///A simple use may include creating a new CoRoutine by passing an IEnumerator.
	///<code>using UnityEngine;
	///using System.Collections;
	///using Torlara.Utils;
	///  
	///public class SampleCoroutineUsage : MonoBehaviour {
	///
	///      // Use this for initialization
	///      void Start () {
	///			CreateNewCoroutine("Foo");
	///			CreateNewCoroutine("Bar");
	///      }
	///      
	///      
	///      public void CreateNewCoroutine(string name) {
	///			new CoRoutine(	        					
	///				CoroutineMethod(name)
	///			);
	///      }
	///      
	///      public IEnumerator CoroutineMethod (string name) {
	///			
	///			while(true) {
	///				Console.Log(name + " is executing");
	///				yield return null;
	///			}
	///      }
	///}
	///</code>
	///
	///Output:==================
	///Foo is executing
	///Foo is executing
	///Foo is executing
	///Bar is executing
	///Bar is executing
	///Bar is executing
	///===USE STOP ON RETURNED COROOUTINE ONLY=======
	///</example>
	///
	internal class CoRoutine {
		/// <summary>
		/// Both the parameterless constructor and Create increment this shared counter. Ids are
		/// therefore unique but can skip numbers.
		/// </summary>
		private static int coRoutineCount;

		private CoroutineExecutor executor;
		private bool running;
		private string executorName;
		private int id;

		/// <summary>
		/// This constructor creates no executor, so Start does nothing until LazyCreate is called.
		/// </summary>
		public CoRoutine() {
			coRoutineCount++;
		}

		/// <summary>Create a coroutine by passing in the method.</summary>
		/// <param name="method">The IEnumerator method to execute.</param>
		/// <param name="autoExecute">Automatically start the coroutine (without specifying a callback).
		///<para>Callbacks for when the coroutine is done are not supported when autoExecute is used in the constructor.</para>
		/// </param>
		public CoRoutine(IEnumerator method, bool autoExecute = true) {
			Create(method, "", autoExecute );
		}

		/// <summary>Create a coroutine with a specified object name, which can be helpful for debugging.</summary>
		///<param name="method">The IEnumerator method to execute.</param>
		/// <param name="executorObjectName">The unity object name of the executor. Used mostly for debugging.</param>
		/// <param name="autoExecute">Automatically start the coroutine (without specifying a callback).
		///<para>Callbacks for when the coroutine is done are not supported when autoExecute is used in the constructor.</para>
		/// </param>
		public CoRoutine(IEnumerator method, string executorObjectName, bool autoExecute = true) {
			Create( method, executorObjectName, autoExecute );
		}

		/// <summary>Use this method to create a coroutine while executing it separately from the constructor, such as by using a class-specific flag.</summary>
		/// <param name="method">Method to use as a coroutine.</param>
		public void LazyCreate(IEnumerator method, string executorName, bool autoExecute = true) {
			Create(method, executorName, autoExecute);
		}


		/// <summary>Perform an action after a delay using existing coroutine infrastructure.</summary>
		/// <param name="delayDuration">Delay duration in fractinal seconds.</param>
		/// <param name="onDone">The message to invoke on completion.</param>
		/// 
		/// ===
		///<example>
		///<code>
		/// CoRoutine.ProceedWithDelay(3f, delegate(bool done) { Console.Log("3 seconds have passed"); });
		/// OR
		/// CoRoutine.ProceedWithDelay(3f, (done) => { Console.Log("3 seconds have passed"); });
		/// OR
		/// CoRoutine.ProceedWithDelay(
		///		3f, 
		///		(done) => { 	// BEGIN ANONYMOUS METHOD
		///			Console.Log("3 seconds have passed");
		///		} 			// END ANONYMOUS METHOD
		///	);
		///</code></example>
		public static void ProceedWithDelay(float delayDuration, Action<bool> onDone) {
			// Auto-start is turned off here because the auto-start path passes no completion
			// callback. Start is called explicitly so onDone can be attached.
			CoRoutine ExecDelay = new CoRoutine (DelayMethod(delayDuration), false);
			ExecDelay.Start(delegate(bool delayDone) {
				// onDone always receives true, whatever the executor reports.
				onDone(true);
			});
		}


		#region HELPER METHODS

		private void Create(IEnumerator method, string executorName = "", bool autoExecute = true) {
			coRoutineCount++;
			id = coRoutineCount;
			// For example, the name "Foo" with id 3 gives the object name "CoroutineExec: Foo
			// (3)".
			this.executorName = "CoroutineExec: " + executorName + " (" +id + ")";
			// Each coroutine gets its own GameObject in the scene to host its executor.
			GameObject coroutineHandlerObject = new GameObject(this.executorName);
			executor = coroutineHandlerObject.AddComponent<CoroutineExecutor>();
			executor.SetCoroutineMethod( method ); 
			if(autoExecute) {
				Start();
			}
		}

		static IEnumerator DelayMethod(float delayDuration = 0.0f) {
			// WaitForSeconds counts scaled game time, so Time.timeScale stretches or shortens the
			// delay.
			yield return new WaitForSeconds(delayDuration);
		}

		#endregion

		public override string ToString () {
			return new StringBuilder().
				Append("CoRoutine ID : ").
				Append(id.ToString()).
				Append("Executor Object name : ").
				Append(executorName).
				Append("Running : ").
				Append(running.ToString()).
				ToString();
		}

		///<summary>Start the coroutine.</summary>
		/// <param name="completed">The completion callback that returns true on completion.(You can pass null if you do not want it)</param> 
		public void Start(Action<bool> completed = null) {
			// Without an executor, either never created or already stopped, this returns silently
			// and the callback never runs.
			if(executor == null) return;
			running = true; 
			executor.Execute(delegate(bool done) {
				// Stop runs before the callback, so Running is already false inside the callback.
				Stop();
				if(completed != null) {
					completed (true);
				}
			});
		}
		///<summary>Important This stops the coroutine the next time it is called.</summary>
		public void Stop() {
			running = false;
			if(executor != null) {
				executor.Terminate();
				// Once the executor is cleared, the instance cannot be restarted; later Start
				// calls do nothing.
				executor = null;
			}
		}


		/// <summary>Returns true is coroutine is still being executed/or is not done yet.</summary>
		public bool Running { get { return running; } }
	}
}
