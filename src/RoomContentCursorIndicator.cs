/*
 * Shows a bobbing indicator over a room avatar, following its position and the room scale every
 * frame while the avatar is active and the side menu is not clipping.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 部屋シーンのコンテンツにフォーカスされたときに表示するインジケーター
/// </summary>
public class RoomContentCursorIndicator : RoomIndicatorBase {
	/// <summary>
	/// インジケーター用オブジェクトのルートオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject objectRoot;

	/// <summary>
	/// アバター表示可能領域の高さ
	/// </summary>
	private float offsetY;
	
	/// <summary>
	/// インジケーターの対象のコンテンツ
	/// </summary>
	public RoomContentBase content { get; private set; }

	/// <summary>
	/// 生成時の初期化処理
	/// </summary>
	public override void Awake(){
		objectRoot.transform.SetLocalPositionY(-6f);
		// The root moves between local y -6 and 4, taking 1.5 seconds each way, and repeats
		// without end.
		objectRoot.transform.DOLocalMoveY(4f, 1.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
	}

	#region

	/// <summary>
	/// 指定されたコンテンツに対するインジケーターを表示状態にセット
	/// </summary>
	public void Set(RoomContentAvatar content, float offsetY) {
		this.content = content;
		this.offsetY = offsetY;
		// A null content hides the indicator instead of positioning it.
		if(this.content != null){
			SetActive(true);
			UpdateTransform();
		}else{
			SetActive(false);
		}
	}

	/// <summary>
	/// 有効になった時
	/// </summary>
	public override void OnEnable() {
		//表示状態になったタイミングで位置座標をセットする
		UpdateTransform();
	}

	#endregion

	#region Private

	private void Update(){
		bool isActive = true;
		isActive &= content.gameObject.activeInHierarchy;
		isActive &= !context.sideMenu.isClippingMode;

		// The root's state is only changed when it differs from the wanted one.
		if(objectRoot.activeSelf != isActive){
			objectRoot.SetActive(isActive);
		}

		if(isActive){
			UpdateTransform();
		}
	}

	/// <summary>
	/// インジケータの位置座標・スケールを対象のコンテンツから参照して更新
	/// </summary>
	private void UpdateTransform(){
		if(content == null){ return; }

		Vector2 pos = (Vector2)content.transform.localPosition;
		pos.y += offsetY;
		this.transform.localPosition = context.MoveToCanvasFromRoomOffset(pos);

		// For example, a room scale of 2 and a content display scale of 0.5 give a uniform scale
		// of 1.
		float scale = context.roomScale * context.displayScale.content;
		transform.SetLocalScale(scale, scale, scale);	//	スケール適用
	}
	#endregion
}
