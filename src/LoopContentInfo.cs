/*
 * Wraps one item of a looping carousel: its GameObject, an optional click callback and an optional
 * BannerPosition indicator whose active state follows the item's.
 */
using UnityEngine;

public class LoopContentInfo{

	protected GameObject contentObj;
	protected BannerPosition bannerPosition;
	protected System.Action clickEventCb;

	private bool _isAcrive = false;
	private bool isFirst = true;
	public bool isActive{
		get{
			return _isAcrive;
		}
		set{
			// isFirst makes the first assignment always reach the banner, even when the value
			// equals the initial false.
			if (!isFirst && _isAcrive == value) {
				return;
			}
			isFirst = false;
			if (bannerPosition != null) {
				bannerPosition.isActive = value;
			}
			_isAcrive = value;
		}
	}

	public GameObject parent{
		set{
			// A null parent hides the item by scaling it to zero, leaving it active and attached
			// to its current parent.
			if (value == null) {
				contentObj.transform.localScale = Vector3.zero;
			} else {
				contentObj.transform.localScale = Vector3.one;
				contentObj.transform.SetParent (value.transform);
				contentObj.transform.localPosition = Vector3.zero;
				// 角度を初期化しない場合にUI挙動が正常に行われなくなったので初期化をするように修正
				contentObj.transform.localEulerAngles = Vector3.zero;
			}
		}
	}


	public LoopContentInfo(GameObject content, System.Action clickEventCb = null){
		this.contentObj = content;
		this.clickEventCb = clickEventCb;
	}

	public void SetBannerPosition (BannerPosition bnrPos){
		this.bannerPosition = bnrPos;
	}

	public void ClickEvent(){
		if (clickEventCb == null) {
			return;
		}
		clickEventCb ();
	}
}
