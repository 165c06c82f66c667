/*
 * Base for a carousel that cycles LoopContentInfo items over a fixed set of contentPoints. Init
 * stores the items, optionally creates one BannerPosition per item, and places them. MoveCount
 * starts a move that a subclass animates; Destructor then shifts contentActiveNo with wrap-around
 * and re-places the items. An optional coroutine calls Next after autoChangeMSec milliseconds
 * without dragging, and ClickEvent forwards taps to the active item unless a move, drag or modal
 * blocks it.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public abstract class LoopContents : ContentsBehaviour {
	public GameObject[] contentPoints;
	public int firstActiveIdx = 0;
	/// <summary>
	/// Index of the content point where the active item is placed; the other items are arranged
	/// relative to it.
	/// </summary>
	public int actContPointIdx = 1;

	// 時間経過切り替え
	public int autoChangeMSec = 0;
	private int epoch = 0;

	// モーダル利用時のOnClickをブロックするかどうか
	public bool isModalMode = false;

	// 表示状態記録用
	protected int _contentActiveNo = 0;
	public int contentActiveNo{
		get{
			return _contentActiveNo;
		}
		protected set{
			_contentActiveNo = value;
		}
	}

	protected bool _isPlaying = false;
	public bool isPlaying{
		get{
			return _isPlaying;
		}
		protected set{
			_isPlaying = value;
			// Every change of isPlaying restarts the auto-change timer, so the idle period is
			// counted from the start and the end of each move.
			ResetAutoChangeEpoch();
		}
	}

	// Banner位置管理用Positionオブジェクトのために用意
	public Transform posLayer;						// Positionをぶら下げるための親オブジェクト
	protected LoopContentInfo[] contentInfos;		// 各表示内容や、一部機能を定義したクラスの配列

	protected bool isCheckUpdate = false;			// CheckActiveを毎フレーム呼ぶ方式を採用する場合、Updateの処理内でtrueに
	protected bool isDragging = false;				// 現在ドラッグ状態かどうか
	protected int direction = 0;					// ドラッグ用パラメータ
	protected Tweener tween;

	void Update()
	{
		if (isCheckUpdate) {
			CheckActive ();
		}
	}

	virtual protected void UpdateActive(int slideCount){
		if (contentInfos.Length == 0) {
			return;
		}
		// Reduces slideCount to its remainder by the item count, keeping the sign. With 5 items, 7
		// becomes 2 and -6 becomes -1, and the checks below wrap contentActiveNo once into
		// 0..Length-1.
		slideCount -= slideCount / contentInfos.Length * contentInfos.Length;
		contentActiveNo += slideCount;
		if (contentActiveNo < 0) {
			contentActiveNo += contentInfos.Length;
		}
		if (contentActiveNo >= contentInfos.Length) {
			contentActiveNo -= contentInfos.Length;
		}
		SetParent ();
	}

	public void Init(LoopContentInfo[] contentInfos, GameObject posPrefab = null){
		this.contentInfos = contentInfos;
		contentActiveNo = firstActiveIdx;
		SetPositionLayer (posPrefab);
		SetParent ();

		if (autoChangeMSec > 0) {
			ResetAutoChangeEpoch ();
			StartCoroutine(CheckAutoChange());
		}

	}

	private void ResetAutoChangeEpoch(){
		// TickCount is in milliseconds, matching the unit of autoChangeMSec.
		epoch = System.Environment.TickCount;
	}

	public IEnumerator CheckAutoChange(){
		while (true) {
			// Runs for the object's lifetime, checking every frame; Next is called whenever
			// elapsed time exceeds autoChangeMSec and no drag is in progress.
			if (isDragging == false) {
				int now = System.Environment.TickCount;
				int ellapse = now - epoch;
				if (ellapse > autoChangeMSec) {
					Next ();
				}
			}
			yield return null;
		}
	}


	protected void SetParent(){
		// A single item is always placed on the active point and marked active, whatever
		// contentActiveNo holds.
		if (contentInfos.Length == 1) {
			LoopContentInfo ci = contentInfos [0];
			ci.isActive = true;
			ci.parent = contentPoints [actContPointIdx];
			return;
		}

		for (int i = 0; i < contentInfos.Length; i++) {
			LoopContentInfo ci = contentInfos [i];
			// Each item's point is its offset from the active item, wrapped by item count. With 4
			// items, active 2 and actContPointIdx 1: item 2 goes to point 1, item 3 to 2, item 0
			// wraps from -1 to 3, and item 1 goes to 0.
			int pIdx = i - contentActiveNo + actContPointIdx;
			if (pIdx < 0) {
				pIdx += contentInfos.Length;
			} else if (pIdx >= contentInfos.Length) {
				pIdx -= contentInfos.Length;
			}

			ci.isActive = (i == contentActiveNo);
			// Items whose point index has no matching content point are hidden by the null-parent
			// scale-to-zero path.
			if (pIdx >= contentPoints.Length) {
				ci.parent = null;
			} else {
				ci.parent = contentPoints [pIdx];
			}
		}
	}

	private void SetPositionLayer(GameObject posPrefab){
		if (posPrefab == null) {
			return;
		}
		foreach (var ci in contentInfos) {
			// One indicator per item is parented under posLayer with the prefab's scale. Each
			// starts inactive, and the following SetParent activates the current one.
			GameObject posObj = GameObject.Instantiate (posPrefab) as GameObject;
			posObj.transform.SetParent (posLayer.transform);
			posObj.transform.localScale = posPrefab.transform.localScale;
			BannerPosition bp = posObj.GetComponent<BannerPosition> ();
			bp.isActive = false;
			ci.SetBannerPosition (bp);
			bp.ViewWillAppear (null);
		}
		
	}


	public void ClickEvent(){
		if (isPlaying) {
			return;
		}
		if (isDragging) {
			return;
		}
		if (IsProcess (true)) {
			return;
		}
		if (isModalMode == false) {
			// Unless isModalMode is set, any open modal blocks the click.
			if (AppMgrs.modal.currentModalCtrl.Count > 0) {
				return;
			}
		}
		if (contentInfos.Length == 0) {
			return;
		}
		contentInfos [contentActiveNo].ClickEvent ();
	}


	virtual public void MoveCount(int direction, int slideCount = 1){
		
		// direction is stored so that Destructor can pass it to UpdateActive once the move
		// finishes.
		this.direction = direction;
		isPlaying = true;
	}

	public void Next(){
		MoveCount (1, 1);
	}

	public void Preb(){
		MoveCount (-1, 1);
	}



	/// <summary>
	/// ドラッグしている状態
	/// </summary>
	/// <param name="direction">Direction.</param>
	virtual public void Dragging (float direction)
	{
		// With a single item, dragging is never entered, so DraggingEnd then does nothing.
		if (this.contentInfos.Length == 1) {
			isDragging = false;
			return;
		}
		isDragging = true;
	}

	/// <summary>
	/// ドラッグを離したタイミング
	/// </summary>
	/// <param name="direction">Direction.</param>
	public void DraggingEnd (float direction)
	{
		if (isDragging == false) {
			return;
		}

		// A positive drag value moves to the previous item; zero or negative moves to the next.
		if (direction > 0) {
			Preb ();
		} else {
			Next ();
		}
		ResetAutoChangeEpoch ();
		isDragging = false;
	}


	virtual public void Destructor(){
		// Shifts the active index by the stored direction before clearing the playing state, which
		// also restarts the auto-change timer.
		UpdateActive (direction);
		isPlaying = false;
		direction = 0;
	}

	protected abstract void CheckActive ();
}
