/*
 * Plays staggered enter and exit animations for groups of objects. Objects in the right, left, top
 * and bottom lists slide by the content size, while objects in the activate list are switched on
 * or off. A Set call builds TransitionObject entries with start times, sorts them and enters the
 * MOVE state; all but SetMoveUnActiveRev first restore recorded base positions. Update then fires
 * one due entry per frame. The final entry leads to EndTweenObject, either directly or as the last
 * tween's finish callback, and EndTweenObject snaps every object to its destination and runs the
 * stored callback.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// オブジェクトに対して、移動や表示を入れるクラス
/// </summary>
public class ObjectTransitioner : MonoBehaviour {

	public float firstDelayRight;
	public float delayRight;
	/// <summary>
	/// Local positions recorded by SetFirstPositions; later calls reset the right objects to these
	/// before adding offsets, so repeated transitions do not drift.
	/// </summary>
	private List<Vector3> rightBasePositions;

	public float firstDelayLeft;
	public float delayLeft;
	private List<Vector3> leftBasePositions;

	public float firstDelayTop;
	public float delayTop;
	private List<Vector3> topBasePositions;

	public float firstDelayBottom;
	public float delayBottom;
	private List<Vector3> bottomBasePositions;

	public float firstDelayActivate;
	public float delayActivate;

	// アニメーション曲線。
	public iTween.EaseType animationCurve = iTween.EaseType.easeOutExpo;

	//表示動作タイプ。 
	[Header("COMMON")]
	public bool reverceWhenHide;
	public bool reverceWhenApear;
	//方向指定があると動き
	[Header("RIGHT")]
	public List<GameObject> rightObjects = new List<GameObject>();

	[Header("LEFT")]
	public List<GameObject> leftObjects = new List<GameObject>();

	[Header("TOP")]
	public List<GameObject> topObjects = new List<GameObject>();

	[Header("BOTTOM")]
	public List<GameObject> bottomObjects = new List<GameObject>();

	[Header("UNACTIVE")]
	public List<GameObject> activateObjects = new List<GameObject>();

	// 変化完了の所用時間。
	private float duration = 0.25f;

	/// <summary>
	/// Slide distance: horizontal lists move by its x and vertical lists by its y.
	/// </summary>
	private Vector2 moveBase = new Vector2(DEFINE_APP.SCREEN.CONTENT_MAX.x, DEFINE_APP.SCREEN.CONTENT_MAX.y);

	enum STATE {
		NONE,
		MOVE
	}

	/// <summary>
	/// Built and sorted by MakeTransitionItem, then consumed in order by UpdateTransition through
	/// nowIndex, with nowTime counting seconds since the start.
	/// </summary>
	List<TransitionObject> tranObjects;
	float nowTime;
	int nowIndex;
	STATE state;


	void Awake() {
		state = STATE.NONE;
	}

	private System.Action CallBack;  //Move後に行うコールバック

	/// <summary>
	/// Entry pass: each object is placed off its base position and slides back to it.
	/// </summary>
	public void SetMoveActive(System.Action callback = null) {
		CallBack = callback;

		//移動前リセット
		SetFirstPositions(rightObjects, ref rightBasePositions);
		SetFirstPositions(leftObjects, ref leftBasePositions);
		SetFirstPositions(topObjects, ref topBasePositions);
		SetFirstPositions(bottomObjects, ref bottomBasePositions);

		MakeTransitionItem(true);
	}


	/// <summary>
	/// Restores base positions and then builds the hide pass (isApear false), the same steps as
	/// SetMoveUnActive.
	/// </summary>
	public void SetMoveActiveRev(System.Action callback = null) {
		CallBack = callback;

		//移動前リセット
		SetFirstPositions(rightObjects, ref rightBasePositions);
		SetFirstPositions(leftObjects, ref leftBasePositions);
		SetFirstPositions(topObjects, ref topBasePositions);
		SetFirstPositions(bottomObjects, ref bottomBasePositions);

		MakeTransitionItem(false);
	}

	/// <summary>
	/// Clears the four direction lists and their recorded positions; activateObjects is kept.
	/// </summary>
	public void ResetMoveActive() {
		leftObjects = new List<GameObject> { };
		rightObjects = new List<GameObject> { };
		topObjects = new List<GameObject> { };
		bottomObjects = new List<GameObject> { };

		leftBasePositions = null;
		rightBasePositions = null;
		topBasePositions = null;
		bottomBasePositions = null;
	}

	/// <summary>
	/// Forgets recorded positions only, so the next transition takes the objects' current positions
	/// as the new base.
	/// </summary>
	public void ResetMovePosition() {
		leftBasePositions = null;
		rightBasePositions = null;
		topBasePositions = null;
		bottomBasePositions = null;
	}

	//移動前に各リストのポジションを設定する
	private void SetFirstPositions(List<GameObject> objects, ref List<Vector3> basePositions) {
		// A missing record or a changed list length records current positions; otherwise positions
		// are restored, e.g. objects left off-screen by a hide are put back before new offsets are
		// added.
		if(basePositions == null || basePositions.Count != objects.Count) {
			basePositions = new List<Vector3>();
			for(int i = 0; i < objects.Count; i++) {
				basePositions.Add(objects[i].transform.localPosition);
			}
		} else {
			for(int i = 0; i < objects.Count; i++) {
				objects[i].transform.localPosition = basePositions[i];
			}
		}
	}

	public void SetMoveUnActive(System.Action callback = null) {
		CallBack = callback;

		//移動前リセット
		SetFirstPositions(rightObjects, ref rightBasePositions);
		SetFirstPositions(leftObjects, ref leftBasePositions);
		SetFirstPositions(topObjects, ref topBasePositions);
		SetFirstPositions(bottomObjects, ref bottomBasePositions);

		MakeTransitionItem(false);
	}

	/// <summary>
	/// Builds the entry pass without restoring base positions, so offsets are added to wherever the
	/// objects currently are.
	/// </summary>
	public void SetMoveUnActiveRev(System.Action callback = null) {
		CallBack = callback;
		MakeTransitionItem(true);
	}


	/// <summary>
	/// Builds one pass: slide entries for the four lists, then activation entries, all sorted by
	/// start time. The sort compares times in truncated hundredths, so entries less than 0.01 s
	/// apart count as equal, and the unstable List.Sort may order them either way.
	/// </summary>
	void MakeTransitionItem(bool isApear) {
		//条件で反転
		int flow = 1;
		// flow −1 mirrors the slide; e.g. with reverceWhenApear set, right objects enter from
		// −moveBase.x instead of +moveBase.x.
		if(isApear == false && reverceWhenHide == true) {
			flow = -1;
		} else if(isApear == true && reverceWhenApear == true) {
			flow = -1;
		}
		tranObjects = new List<TransitionObject>();

		SetToTransition(new Vector2(moveBase.x * flow, 0), isApear, firstDelayRight, delayRight, rightObjects); //右から
		SetToTransition(new Vector2(-moveBase.x * flow, 0), isApear, firstDelayLeft, delayLeft, leftObjects); //左から
		SetToTransition(new Vector2(0, moveBase.y * flow), isApear, firstDelayTop, delayTop, topObjects); //上から
		SetToTransition(new Vector2(0, -moveBase.y * flow), isApear, firstDelayBottom, delayBottom, bottomObjects); //下から
		SetToActivate(isApear, firstDelayActivate, delayActivate, activateObjects);

		//アニメーションのタイミングで並び替える
		tranObjects.Sort((TransitionObject x, TransitionObject y) => { return (int)((x.apearTime * 100) - (y.apearTime * 100)); });

		//もしトランジション対象が無くなるなら一瞬で空ってしまう
		if(tranObjects.Count == 0) {
			// With nothing to animate, the callback still runs at once.
			EndTweenObject();
			return;
		}

		nowTime = 0;
		nowIndex = 0;
		state = STATE.MOVE;
	}

	void Update() {
		switch(state) {
			case STATE.MOVE:
				UpdateTransition();
				break;
		}
	}

	void UpdateTransition() {
		nowTime += Time.deltaTime;

		// Fires at most one entry per frame, so entries sharing a start time go out on successive
		// frames.
		if(nowIndex < tranObjects.Count) {
			TransitionObject tran = tranObjects[nowIndex];

			if(tran.apearTime <= nowTime) {
				TrantitionItem(tran);
				nowIndex++;
			}
		} else {
            // Reached only when the last entry was not a MOVE; a final MOVE sets NONE itself in
            // TrantitionItem.
            state = STATE.NONE;
		}
	}

	void TrantitionItem(TransitionObject tran) {
		// Because tranObjects is sorted, the last index holds the entry with the latest start
		// time.
		bool isLast = nowIndex + 1 >= tranObjects.Count;

		switch(tran.tranType) {
			case TransitionObject.TRANSITON_TYPE.ACTIVATE:
				tran.tranObj.gameObject.SetActive(tran.isApear);
				if(isLast) {
					EndTweenObject();
				}
				break;

			case TransitionObject.TRANSITON_TYPE.MOVE:
				// Any existing tween is destroyed and a new one added each time, set up as a local
				// move over duration (0.25 s) with the chosen ease.
				TweenPositionTo tweenPos = tran.tranObj.GetComponent<TweenPositionTo>();
				if(tweenPos != null) {
					Destroy(tweenPos);
				}
				tweenPos = tran.tranObj.AddComponent<TweenPositionTo>();

				tweenPos.tweenObject = tran.tranObj;
				tweenPos.isLocal = true;
				tweenPos.easeType = animationCurve;
				tweenPos.time = duration;
				tweenPos.SetValue(tran.moveFrom, tran.moveTo);

				// Only the final move carries the finish callback, naming EndTweenObject on this
				// object; state goes to NONE now because no entries remain.
				if(isLast) {
					tweenPos.onFinishedCallback = "EndTweenObject";
					tweenPos.callbackTargetObject = gameObject;
					state = STATE.NONE;
				}

				tweenPos.Play();
				break;

			default:
				if(isLast) {
					EndTweenObject();
				}
				break;
		}
	}

	/// <summary>
	/// Sets each object to its moveTo, so a hide leaves objects at the offset and an entry leaves
	/// them at the base; ACTIVATE entries have moveTo equal to their start and stay put.
	/// </summary>
	void EndTweenObject() {
		//念のため動いてた場合を考えてツイーンは削除。位置そのものも変更
		foreach(TransitionObject tran in tranObjects) {
			TweenPositionTo tweenPos = tran.tranObj.GetComponent<TweenPositionTo>();
			if(tweenPos != null) { Destroy(tran.tranObj.GetComponent<TweenPositionTo>()); };
			tran.tranObj.transform.localPosition = tran.moveTo;
		}
		if(CallBack != null) {
			CallBack();
		}
	}

	private void SetToTransition(Vector2 addPos, bool isApear, float firstTime, float delay, List<GameObject> objects) {
		if(tranObjects == null) { tranObjects = new List<TransitionObject>(); }
		// Staggers start times; e.g. firstTime 0.1 and delay 0.05 give 0.1, 0.15 and 0.2, and
		// inactive objects are skipped without taking a slot.
		float transTime = firstTime;
		if(isApear == true) {
			for(int i = 0; i < objects.Count; ++i) {
				var obj = objects[i];
				if(obj.activeInHierarchy == false) { continue; }

				SetToTransitionOne(addPos, isApear, transTime, obj);

				transTime += delay;
			}
		} else {
			// Hiding walks the list backwards, so the last object leaves first.
			for(int i = objects.Count - 1; i >= 0; --i) {
				var obj = objects[i];
				if(obj.activeInHierarchy == false) { continue; }

				SetToTransitionOne(addPos, isApear, transTime, obj);

				transTime += delay;
			}
		}
	}

	private void SetToTransitionOne(Vector2 addPos, bool isApear, float delayTime, GameObject tranObj) {
		Vector3 defPos = tranObj.transform.localPosition;
		Vector3 setPos = defPos;
		setPos.x += addPos.x;
		setPos.y += addPos.y;

		TransitionObject ntran;

		TransitionObject.TRANSITON_TYPE transType = TransitionObject.TRANSITON_TYPE.MOVE;
		// On entry the object is moved to the offset now and tweens back to where it was; on exit
		// it tweens from its current place to the offset.
		if(isApear == true) {
			ntran = new TransitionObject(transType, isApear, setPos, tranObj.transform.localPosition, delayTime, tranObj);
			tranObj.transform.localPosition = setPos;
		} else {
			ntran = new TransitionObject(transType, isApear, tranObj.transform.localPosition, setPos, delayTime, tranObj);
		}

		tranObjects.Add(ntran);
	}

	void SetToActivate(bool isApear, float firstTime, float delay, List<GameObject> objects) {
		if(tranObjects == null) { tranObjects = new List<TransitionObject>(); }
		float transTime = firstTime;
		foreach(var activeObj in objects) {
			TransitionObject ntran;
			TransitionObject.TRANSITON_TYPE transType = TransitionObject.TRANSITON_TYPE.ACTIVATE;
			Vector3 defPos = activeObj.transform.localPosition;

			// The opposite state is set now and flipped at the entry's time, so objects appear or
			// vanish one by one; unlike the slide lists, inactive objects are included.
			if(isApear == false) {
				activeObj.transform.gameObject.SetActive(true);
			} else {
				activeObj.transform.gameObject.SetActive(false);
			}

			ntran = new TransitionObject(transType, isApear, defPos, defPos, transTime, activeObj);
			tranObjects.Add(ntran);
			transTime += delay;
		}
	}
}
