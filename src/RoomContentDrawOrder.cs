/*
 * Assigns sorting orders to room contents in two layers: a normal layer starting at 101 and a
 * foreground layer starting at 450. Each layer keeps a linked list ordered front to back, and
 * Register places a content before the first entry it should be in front of. Foreground changes
 * are applied at once. Normal-layer changes only set a flag; LateUpdate then re-checks them with
 * Integrity and applies them, at most once per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 部屋シーン内コンテンツの描画順を管理するコンポーネント
/// </summary>
public class RoomContentDrawOrder : ContentsBehaviour {
	/// <summary>
	/// 編集可能なグループタイプ
	/// </summary>
	private enum LAYER_TYPE {
		/// <summary>
		/// 通常の挙動なレイヤー
		/// </summary>
		NORMAL = 1,
		/// <summary>
		/// 高めの描画基準値で積み上げるレイヤー
		/// </summary>
		FOREGROUND = 2,
	}

	/// <summary>
	/// 描画レイヤー情報を保持するクラス
	/// </summary>
	private class DrawLayer {
		public LinkedList<RoomContentBase> sortingList;
		public int baseOrder;
		public bool isExecute;

		public DrawLayer(int baseOrder) {
			this.sortingList = new LinkedList<RoomContentBase>();
			this.baseOrder = baseOrder;
			this.isExecute = false;
		}
	}

	/// <summary>
	/// 描画レイヤー辞書
	/// </summary>
	private Dictionary<LAYER_TYPE, DrawLayer> drawLayerHash;
	/// <summary>
	/// 並び順の再構築対象
	/// </summary>
	private List<RoomContentBase> retargets;

	/// <summary>
	/// 追加時に整合性チェックを行うかフラグ
	/// </summary>
	private bool isPrecisely;

	/// <summary>
	/// 描画レイヤー辞書の値リスト
	/// </summary>
	private List<DrawLayer> _drawLayerList;
	/// <summary>
	/// The list is built once from the dictionary, and layers are only added in Awake.
	/// </summary>
	private List<DrawLayer> drawLayerList {
		get {
			if(_drawLayerList == null) {
				_drawLayerList = new List<DrawLayer>(drawLayerHash.Values);
			}
			return _drawLayerList;
		}
	}
	/// <summary>
	/// 通常レイヤー
	/// </summary>
	private DrawLayer _drawLayerNormal;
	private DrawLayer drawLayerNormal {
		get {
			if(_drawLayerNormal == null) {
				_drawLayerNormal = drawLayerHash[LAYER_TYPE.NORMAL];
			}
			return _drawLayerNormal;
		}
	}

	/// <summary>
	/// コンポーネント初期化
	/// </summary>
	public override void Awake() {
		//描画レイヤーを生成
		drawLayerHash = new Dictionary<LAYER_TYPE, DrawLayer>();
		drawLayerHash.Add(LAYER_TYPE.NORMAL, new DrawLayer(101));
		drawLayerHash.Add(LAYER_TYPE.FOREGROUND, new DrawLayer(450));
		retargets = new List<RoomContentBase>();
		SetPrecisely(false);
	}

	/// <summary>
	/// 追加時に整合性チェックを行うか設定
	/// </summary>
	/// <param name="isPrecisely">trueで整合性チェックを行う</param>
	public void SetPrecisely(bool isPrecisely){
		this.isPrecisely = isPrecisely;
	}

	/// <summary>
	/// 描画されるオブジェクトを登録
	/// </summary>
	public void Register(RoomContentBase content, bool isForeground) {
		//既に登録されていれば一度外す
		Remove(content);
		//描画レイヤー取得
		LAYER_TYPE layerType = GetLayerType(isForeground);
		//描画対象に追加
		AddTarget(layerType, content, this.isPrecisely);
		//前面レイヤーはすぐに描画順を反映
		if(layerType == LAYER_TYPE.FOREGROUND) {
			ApplyDrawOrder(LAYER_TYPE.FOREGROUND);
		}
	}
	
	/// <summary>
	/// 複数を一括で対応
	/// </summary>
	public void Register(List<RoomContentBase> contents, bool isForeground) {
		for(int i = 0; i < contents.Count; i++) {
			Register(contents[i], isForeground);
		}
	}

	/// <summary>
	/// 既にレジスターされているコンテンツを削除する
	/// </summary>
	public void Remove(RoomContentBase content){
		// Register always removes a content before adding it, so a content sits in at most one
		// layer and the loop can stop at its first match.
		List<DrawLayer> list = this.drawLayerList;
		for(int i = 0; i < list.Count; i++){
			if(list[i].sortingList.Contains(content)){
				list[i].sortingList.Remove(content);
				break;
			}
		}
	}

	/// <summary>
	/// 複数処理
	/// </summary>
	public void Remove(List<RoomContentBase> contents){
		for(int i = 0; i < contents.Count; i++){
			this.Remove(contents[i]);
		}
	}

	/// <summary>
	/// 描画対象に追加
	/// </summary>
	private void AddTarget(LAYER_TYPE layerType, RoomContentBase content, bool isPrecisely) {
		DrawLayer layer = drawLayerHash[layerType];
		LinkedListNode<RoomContentBase> target = null;
		target = layer.sortingList.First;
		// Example: with the list A, B, C and a content that is in front of B but not A, it goes
		// between A and B; if it is in front of none, it goes last, at the back.
		while(target != null) {
			//対象より手前にある場合
			if(IsDepthFront(content, target.Value)) {
				//対象の前に挿入する
				layer.sortingList.AddBefore(target, content);
				break;
			}
			target = target.Next;
		}
		if(target == null) {
			//並びの該当がない場合は一番背面
			layer.sortingList.AddLast(content);
		}
		//描画順の更新が必要
		layer.isExecute = true;
		if(isPrecisely){
			Integrity(layerType);
		}
	}
	
	/// <summary>
	/// 描画されるものの前後関係を整合性が合うように動的に並び変え
	/// </summary>
	private void Integrity(LAYER_TYPE layerType) {
		DrawLayer layer = drawLayerHash[layerType];
		//既に登録されているものに対して、前後関係のチェック
		LinkedListNode<RoomContentBase> current = layer.sortingList.First;
		// Every node is compared with each later node; any later node that should be in front of
		// an earlier one is collected once, removed, and inserted again.
		while(current != null) {
			LinkedListNode<RoomContentBase> target = current.Next;
			//後続の要素との前後関係を確認
			while(target != null) {
				//後ろにある要素が、先頭より前面にあるかチェック
				if(IsDepthFront(target.Value, current.Value)){
					if (!retargets.Contains(target.Value)) {
						//前面にあった場合は再構築対象に放り込み
						retargets.Add(target.Value);
					}
				}
				target = target.Next;
			}
			current = current.Next;
		}
		//再構築するかどうか
		if (retargets.Count >= 1) {
			//再登録する要素は一度たたき出す
			for (int i = 0; i < retargets.Count; i++) {
				layer.sortingList.Remove(retargets[i]);
			}
			//たたき出した要素を再登録
			for (int i = 0; i < retargets.Count; i++) {
				// Re-insertion passes false so that Integrity does not recurse; retargets is a
				// shared field and is cleared afterwards.
				AddTarget(layerType, retargets[i], false);
			}
		}
		//終了時にはリスト情報を初期化しておく
		retargets.Clear();
	}

	/// <summary>
	/// 要素間の前後関係が妥当かチェック
	/// </summary>
	private bool IsDepthFront(RoomContentBase c1, RoomContentBase c2) {
		//同じグリッド上のアバター同士は位置の低い方を手前にする
		if (RoomUtility.IsAvatar(c1) && RoomUtility.IsAvatar(c2) && c1.activeGrid.index == c2.activeGrid.index) {
			// A true result means c1 is drawn in front of c2; for two avatars on the same grid
			// index, the one with the smaller local y wins.
			return c1.transform.localPosition.y < c2.transform.localPosition.y;
		}

		// 両方とも高さがない場合は面積で判断する
		if(c1.size.height <= 0 && c2.size.height <= 0) {
			return c1.area < c2.area;
		}
		// 片方だけ高さがない場合は、高さがある方を手前にする
		else if(c1.size.height <= 0 ^ c2.size.height <= 0) { return c1.size.height >= 1; }
		// 設置場所で判断
		if(c1.cell.y > c2.cell.y) {
			// For exactly one flat content, the case returned just above, c1 with height 0 and c2
			// with height 3 gives false, putting c2 in front. Here, c1 has the larger cell.y and
			// is in front only if its top and right are both within c2's.
			return (c1.rect.top <= c2.rect.top && c1.rect.right <= c2.rect.right) ? true : false;
		}
		// && binds tighter than ||, so this is true when (c1.top < c2.bottom and c1.left <=
		// c2.right) or (c1.right < c2.left and c1.bottom <= c2.top).
		return (c1.rect.top < c2.rect.bottom && c1.rect.left <= c2.rect.right || c1.rect.right < c2.rect.left && c1.rect.bottom <= c2.rect.top) ? true : false;
	}

	/// <summary>
	/// レイヤーの種類を判定
	/// </summary>
	private LAYER_TYPE GetLayerType(bool isForeground) {
		return isForeground ? LAYER_TYPE.FOREGROUND : LAYER_TYPE.NORMAL;
	}

	/// <summary>
	/// 描画順の反映
	/// </summary>
	private void ApplyDrawOrder(LAYER_TYPE layerType) {
		DrawLayer layer = drawLayerHash[layerType];
		// The walk starts at the back so the rearmost content gets baseOrder; for example,
		// back-to-front ranges of 2, 3 and 1 in the normal layer give orders 101, 103 and 106.
		LinkedListNode<RoomContentBase> current = layer.sortingList.Last;
		int targetOrder = layer.baseOrder;
		while(current != null) {
			//変更がなければ処理させない
			if(current.Value.drawOrder != targetOrder){
				current.Value.SetDrawOrder(targetOrder);
			}
			//コンテンツが使用する描画順の幅だけ進める
			targetOrder += current.Value.drawOrderRange;
			current = current.Previous;
		}
		layer.isExecute = false;
	}

	/// <summary>
	/// 更新処理の最後のタイミング
	/// </summary>
	private void LateUpdate() {
		//通常レイヤーに更新が必要な場合、整合性を取って描画順を反映
		if(drawLayerNormal.isExecute == true) {
			// Integrity runs here whatever the precise setting is, so the normal layer is
			// reordered before its orders are applied.
			Integrity(LAYER_TYPE.NORMAL);
			ApplyDrawOrder(LAYER_TYPE.NORMAL);
		}
	}
}
