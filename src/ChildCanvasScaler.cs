/*
 * Forces a target canvas's RectTransform into a stored layout (size, pivot, anchors, position), so
 * children can be laid out against that fixed canvas rather than the parent's scaled one. Awake
 * applies the layout, and because of ExecuteInEditMode this also happens in the editor. Other code
 * can call SetUI again to reapply it.
 */
using UnityEngine;

//SclaeWithScreenに適応して、親のCanvasで起動した時のサイズに変更した時に、
//子の座標を Local() で調整を掛けるとおかしくなる為
//子にCanvasScalerをかけてCanvasを自立させて、その内部で調整を掛けられるように対応するスクリプト
//※内部でSetUIを呼んで、別のScalerで調整を掛ける事によりおかしな事にならないように(たぶん)対応してる
//　子の座標調整で x = 親*0.5f+2　　などをしていたらおかしなったので。。

[ExecuteInEditMode]
public class ChildCanvasScaler : MonoBehaviour {

	//ターゲットのCanvasName
	[SerializeField]
	private Canvas targetCanvas;

	//差し込みたいCanvasのサイズデータ
	[SerializeField]
	private Vector2 sizeDelta 		= new Vector2(DEFINE_APP.SCREEN.CONTENT_MIN.x,DEFINE_APP.SCREEN.CONTENT_MIN.y);
	[SerializeField]
	private Vector2 pivot     		= new Vector2(0.5F,0.5F);

	[SerializeField]
	private Vector2 anchorMin 		= new Vector2(0.5f,0.5f);
	[SerializeField]
	private Vector2 anchorMax 		= new Vector2(0.5f,0.5f);
	[SerializeField]
	private Vector2 anchoredPosition= Vector2.zero;

	void Awake () {
		SetUI();
	}

	//自身のターゲットから調整を行う
	public void SetUI () {
		// Without an assigned target canvas, this overload does nothing.
		if(targetCanvas) {
			SetUI(targetCanvas.GetComponent<RectTransform>());
		}
	}

	//引数で取得したターゲットの大きさで再調整する
	public void SetUI (RectTransform myCanvas) {
		myCanvas.sizeDelta      	= sizeDelta;
		myCanvas.pivot        		= pivot;
		myCanvas.anchorMin      	= anchorMin;
		myCanvas.anchorMax      	= anchorMax;
		myCanvas.anchoredPosition   = anchoredPosition;
	}

}
