/*
 * Base behaviour for app components. It caches the transform, keeps a busy counter, and offers
 * coroutines that step a prefab through its prep, instantiate, appear and disappear phases. Each
 * phase coroutine marks a CoroutineChecker as running, calls the prefab's view method, and polls
 * baseStatus once per frame until the prefab leaves that phase. It then marks the checker done, so
 * callers can wait on isDoing. IsProcess combines the busy counter with the modal, page and access
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ContentsBehaviour : UtilComponent
{
	private Transform _tr;
	public Transform tr {
		get {
			if (_tr != null) {
				return _tr;
			} else {
				_tr = transform;
				return _tr;
			}
		}
	}

	/// <summary>
	/// Raised and lowered around asynchronous work. Every increment needs a matching decrement, or
	/// isProcess stays true.
	/// </summary>
	private int processCount = 0;

	public virtual bool isProcess { get { return processCount > 0; } }

	protected void ProcessReset() { processCount = 0; }
	protected void ProcessIncrement() { ++processCount; }
	protected void ProcessDecrement() { --processCount; }

	/// <summary>処理中かどうかを取得</summary>
	/// <remarks>処理中かどうかをまとめて調べる処理。</remarks>
	/// <param name="checkModal">ダイアログなどモーダルウィンドウの有無を調査する</param>
	/// <param name="checkScene">シーン間の遷移状況を調査する</param>
	/// <param name="checkAccess">Web通信の状態を調査する</param>
	/// <returns>処理中:true、処理していない:false</returns>
	public bool IsProcess(bool checkModal = true, bool checkScene = true, bool checkAccess = true) {
		if (isProcess) return true;
		if (checkModal && AppMgrs.modal.currentModalCtrl.Count > 0) return true;
		if (checkScene && AppMgrs.page.isProcess) return true;
		if (checkAccess && AppMgrs.access.isProcess) return true;
		return false;
	}

	public virtual void Awake ()
	{
	}
	public virtual void Start () {}
	public virtual void OnDestroy() {}
	public virtual void OnEnable()
	{
	}

	public virtual void OnDisable()
	{
	}

	protected IEnumerator PrepPrefab (PrefabBehaviour ctrl, CoroutineChecker myCoroutineChecker)
	{
		myCoroutineChecker.Start ();
		// A null prefab ends the checker at once, so a waiting caller is not left polling.
		if (ctrl == null) {
			myCoroutineChecker.End ();
			yield break;
		}

		// The view method gets a null callback; completion is detected only by polling baseStatus
		// below.
		CatchExceptionCoroutine (ctrl.ViewPrep, DEFINE_APP.ERROR.FE31001);

		while (ctrl.baseStatus == PrefabBehaviour.BASE_STATUS.PREP) {
			yield return null;
		}
		myCoroutineChecker.End ();
	}

	protected IEnumerator InstantiatePrefab (PrefabBehaviour ctrl, CoroutineChecker myCoroutineChecker)
	{
		myCoroutineChecker.Start ();
		if (ctrl == null) {
			myCoroutineChecker.End ();
			yield break;
		}

		CatchExceptionCoroutine (ctrl.ViewWillInstantiate, DEFINE_APP.ERROR.FE31001);

		while (ctrl.baseStatus == PrefabBehaviour.BASE_STATUS.INSTANTIATE) {
			yield return null;
		}
		myCoroutineChecker.End ();
	}

	protected IEnumerator AppearPrefab (PrefabBehaviour ctrl, CoroutineChecker myCoroutineChecker)
	{
		myCoroutineChecker.Start ();
		if (ctrl == null) {
			myCoroutineChecker.End ();
			yield break;
		}

		CatchExceptionCoroutine (ctrl.ViewWillAppear, DEFINE_APP.ERROR.FE31002);

		while (ctrl.baseStatus == PrefabBehaviour.BASE_STATUS.APPEAR) {
			yield return null;
		}
		myCoroutineChecker.End ();
	}

	protected IEnumerator DisappearPrefab (PrefabBehaviour ctrl, CoroutineChecker myCoroutineChecker)
	{
		myCoroutineChecker.Start ();
		if (ctrl == null) {
			myCoroutineChecker.End ();
			yield break;
		}

		CatchExceptionCoroutine (ctrl.ViewWillDisappear, DEFINE_APP.ERROR.FE31003);

		while (ctrl.baseStatus == PrefabBehaviour.BASE_STATUS.DISAPPEAR) {
			yield return null;
		}
		myCoroutineChecker.End ();
	}

	private void CatchExceptionCoroutine(Action<Action<PrefabBehaviour>> action, AppError error)
	{
		try {
			// AppException is logged and swallowed. Any other exception is wrapped with the
			// phase's error code and rethrown, which ends the calling coroutine before End runs
			// and leaves isDoing true.
			action (null);
		} catch (AppException e) {
			AppDebug.LogError (e.Message, "Develop");
			// ここでrethrowしてはならない。エラーによってデバッグ点で止まることがないようにする。
		} catch (Exception e) {
			throw new AppException (error, e);
		}
	}

	#region コールバック

	public void CallbackWaitForFrame(Action action, int frame = 1) {
		StartCoroutine (IeCallbackWaitForFrame (action, frame));
	}

	private IEnumerator IeCallbackWaitForFrame(Action action, int frame) {
		// A frame value of 1 waits one frame. A value of 0 or less runs the action inside
		// CallbackWaitForFrame itself, because Unity runs a coroutine up to its first yield at
		// once.
		while (frame > 0) {
			frame--;
			yield return null;
		}
		action();
	}

	public void CallbackWaitForSeconds(Action action, float seconds) {
		StartCoroutine (IeCallbackWaitForSeconds (action, seconds));
	}

	private IEnumerator IeCallbackWaitForSeconds(Action action, float seconds) {
		yield return new WaitForSeconds(seconds);
		action();
	}

	#endregion
}
