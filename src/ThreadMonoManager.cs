/*
 * Runs queued actions on one background thread, one at a time in request order, when
 * APP_CONFIG.IS_USE_THREAD is set; otherwise RequestWork runs the action at once on the caller's
 * thread. Each Job records an exception thrown by its action, and its callback receives the job
 * after it ends, on whichever thread ran it. OnDestroy and OnApplicationQuit clear isDoing so the
 * worker loop exits after its current pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ThreadMonoManager : MonoBehaviour {

	public class Job{
		
		private System.Action<Job> callback;
		public bool isDoing{ get; private set;}
		private System.Action action;
		private System.Exception e;

		public bool isError{
			get{return e != null;}
		}
		
		public Job(System.Action action, System.Action<Job> callback = null){
			e = null;
			// A new job starts with isDoing true so the worker runs it; End clears the flag.
			isDoing = true;
			this.action = action;
			this.callback = callback;
		}
		
		public void Start(){
			isDoing = true;
			action();
		}
		
		public void End(System.Exception e = null){
			this.e = e;
			isDoing = false;
			if (callback != null) {
				callback(this);
			}
		}
	}

	public int jobCount = 0;
	private static int count = 0;

	List<Job> jobList = new List<Job> ();
	System.Threading.Thread thread;

	object myLock = new object();
	

	private bool isDoing = true;

	void Awake(){
		if (APP_CONFIG.IS_USE_THREAD == false) {
			return;
		}
		thread = new System.Threading.Thread (ThreadWork);
		thread.Start ();
		count++;
		isDoing = true;
	}

	void Update(){
		if (APP_CONFIG.IS_USE_THREAD == false) {
			return;
		}

		// Public snapshot of the queue length, refreshed each frame.
		jobCount = jobList.Count;
	}

	void OnApplicationQuit(){
		isDoing = false;

		if (APP_CONFIG.IS_USE_THREAD == false) {
			return;
		}
	}

	void OnDestroy(){
		isDoing = false;

		if (APP_CONFIG.IS_USE_THREAD == false) {
			return;
		}
	}

	void ThreadWork(){
		while (isDoing) {

			// Sleeps a millisecond per pass so an empty queue does not spin the thread
			// continuously.
			System.Threading.Thread.Sleep (1);

			if (jobList.Count > 0) {
				Job j;
				lock (myLock) {
					// The lock covers only taking and removing the head; the job runs outside it,
					// so RequestWork can queue more meanwhile.
					j = jobList [0];
				}

				if (j.isDoing) {
					// Start
					System.Exception err = null;
					try{
						j.Start ();
					}catch(System.Exception e){
						Debug.LogError(e.Message);
						err = e;
					}
					try{
						// End runs even when Start threw, receiving the exception so isError is
						// true in the callback. An exception from the callback is logged and
						// dropped.
						j.End (err);
					}catch(System.Exception e){
						Debug.LogError(e.Message);
					}
					// End
					lock (myLock) {
						jobList.Remove (j);
						j = null;
					}
				}
			}
		}
	}

	public void RequestWork(System.Action action, System.Action<Job> callback = null, bool isUseThread = true){
		// Inline path: Start and End run on the calling thread, and an exception from the action
		// propagates to the caller without reaching End.
		if (APP_CONFIG.IS_USE_THREAD == false || isUseThread == false) {
			Job job = new Job(action, callback);
			job.Start(); // 実行
			job.End(); // 終了通知
			return;
		}
		lock(myLock){
			Job job = new Job(action, callback);
			jobList.Add (job);
		}
	}
}
