using UnityEngine;

/// <summary>
/// Loading chara profile scaler drawers.
/// </summary>
public class LoadingCharaProfileScaler : MonoBehaviour
{
	//----------------------------------------------
	// protected & private.
	[SerializeField]
	private RectTransform rectTransform;

	//****************************************************************
	//
	// Monobehaviour messages.
	//
	//****************************************************************

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		// y軸の帯幅
		float gapY = (AppScreenManager.instance.manualSize.y - 640) / 2;
		// サイズを増やす
		this.rectTransform.sizeDelta += new Vector2 (0, gapY);
		// アンカーをcenterにする
		rectTransform.pivot = new Vector2 (0.5f, 0.5f);
		// アンカーを上の帯幅半分、下にずらす
		this.rectTransform.anchoredPosition -= new Vector2 (0, rectTransform.sizeDelta.y / 2);
	}
}
