/*
 * Turns pointer events into one Done call for the configured trigger: click, double click,
 * release, long press, enter or exit. The BtnInit overloads set the action, the object callback or
 * both, and Done runs them and then plays the sound effect. Pointer down and up shrink and restore
 * the button with a tween around a centred pivot. SetGrayOut tints the child graphics against the
 * colors recorded on its first call. Each pointer handler checks enabled first, and Unity skips
 * Update on a disabled component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonComponent : ContentsBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
 {

	public enum Trigger
	{
		OnClick = 0,        // ボタンクリック
		OnMouseOver = 1,    // マウスカーソルがスプライト上を移動
		OnMouseOut = 2,     // マウスカーソルがスプライトから移動で出た
		OnPress = 3,        // ボタンを押している間繰り返し判定(マウスで押したまま長押しすることで WiiU では GamePad を押したまま長押しすることで) 
		OnRelease = 4,      // マウスボタンを離す
		OnDoubleClick = 5,  // ダブルクリック判定	ダブルクリック判定の間隔は DoubleClickTime で変更することが出来る
	}

	public UnityEngine.UI.Text txtName;

	// ボタンの反応タイミングを指定		
	public Trigger trigger = Trigger.OnClick;

	public DEFINE_APP.SE_ID seId = DEFINE_APP.SE_ID.DONE;

	[SerializeField][Tooltip("ボタン押下時にボタンを凹ませるか")]
	private bool isAutoTweenScale = true;

	private Vector2 tweenPivod = new Vector2(0.5f, 0.5f);

	private float tweenScale = 0.95f;

	private BtnOption btnOpt;
	/// <summary>
	/// action and objectAction are set by different overloads and neither clears the other, so
	/// after both kinds of BtnInit call, Done runs both.
	/// </summary>
	private Action action;
	private object val;
	private Action<object> objectAction;

	// ボタンがグレーアウトするような処理を行った際のキャッシュ用
	private Dictionary<Graphic, Color> originalGraphicColorDic;
	private Dictionary<CircleOutline, Color> originalCircleOutlineColorDic;
	private static Color BTN_COLOR_ACTIVE = new Color(1.0f, 1.0f, 1.0f);
	private static Color BTN_COLOR_UNACTIVE = new Color(0.6f, 0.6f, 0.6f);

	// メンバ変数
	private bool mHighlighted = false;
	// 長押し処理用
	private bool isPointerDown = false;
	private float isPointerDownTime;
	[SerializeField]
	private float longTapDuration = 1.0f;

	private Vector3 defaultScale = Vector3.zero;

	// ボタン初期化
	public void BtnInit(BtnOption btnOpt, Trigger trigger = Trigger.OnClick) {
		this.btnOpt = btnOpt;
		this.trigger = trigger;
		// With a null option the trigger is still stored, but any earlier action stays in place.
		if (this.btnOpt == null)
			return;
		if (!string.IsNullOrEmpty (btnOpt.name))
			SetLabel (txtName, btnOpt.name);
		seId = btnOpt.seId;
		// The trigger argument is stored by every BtnInit overload.
		action = () => btnOpt.Done();
	}

	public void BtnInit(object val, Action<object> objectAction, Trigger trigger = Trigger.OnClick)
	{
		this.val = val;
		this.objectAction = objectAction;
		this.trigger = trigger;
	}

	public void BtnInit(Action action, Trigger trigger = Trigger.OnClick)
	{
		this.action = action;
		this.trigger = trigger;
	}

	// ボタン押下時の処理
	public virtual void Done () {
		if (action != null)
			action ();
		if (objectAction != null)
			objectAction (val);
		PlaySe ();
	}

	protected void PlaySe()
	{
		// The enum's zero value means no sound.
		if (seId != default(DEFINE_APP.SE_ID))
			AppMgrs.audio.PlaySe (seId);
	}
		
	public void SetEnabled(bool enabled) {

		SetGrayOut (!enabled);

		this.enabled = enabled;
	}

	// ボタングレーアウト
	public void SetGrayOut (bool isGray)
	{
		// 初回のみボタン色を記録
		CreateOriginalGraphicColorDic();

		foreach(KeyValuePair<Graphic, Color> dic in originalGraphicColorDic)
		{
			// Example: an original color of (1, 0.5, 0.2, 1) greyed gives (0.6, 0.3, 0.12, 1).
			// BTN_COLOR_UNACTIVE has alpha 1. Re-enabling multiplies the stored original by white,
			// which restores it exactly.
			Color blend = dic.Value * (isGray ? BTN_COLOR_UNACTIVE : BTN_COLOR_ACTIVE);
			SetGraphicColorKeepAlpha(dic.Key, blend);
		}

		foreach(KeyValuePair<CircleOutline, Color> dic in originalCircleOutlineColorDic)
		{
			Color blend = dic.Value * (isGray ? BTN_COLOR_UNACTIVE : BTN_COLOR_ACTIVE);
			dic.Key.effectColor = blend;
		}
	}

	// ボタンの色リストを作成(グレーアウト処理の初回のみ)
	private void CreateOriginalGraphicColorDic()
	{
		// Children are collected once, so graphics added under the button later are never tinted.
		if (originalGraphicColorDic == null)
		{
			originalGraphicColorDic = new Dictionary<Graphic, Color>();
			Graphic[] graphicComponents = transform.GetComponentsInChildren<Graphic>();
			for (int i = 0; i < graphicComponents.Length; i++)
			{
				originalGraphicColorDic.Add(graphicComponents[i], graphicComponents[i].color);
			}

			originalCircleOutlineColorDic = new Dictionary<CircleOutline, Color>();
			CircleOutline[] circleOutlineComponents = transform.GetComponentsInChildren<CircleOutline>();
			for (int i = 0; i < circleOutlineComponents.Length; i++)
			{
				originalCircleOutlineColorDic.Add(circleOutlineComponents[i], circleOutlineComponents[i].effectColor);
			}
		}
	}

	// ボタン押下
	public void OnPointerClick( PointerEventData pointerEventData )
	{
		if (!this.enabled)
			return;
		
		// A double click under OnClick fires once, on clickCount 1. Under OnDoubleClick it fires
		// on the second click, clickCount 2.
		if( pointerEventData.clickCount == 1 && this.trigger == Trigger.OnClick )
		{
			Done();
		}
		
		if( pointerEventData.clickCount == 2 && trigger == Trigger.OnDoubleClick )
		{
			Done();
		}
	}

	// ボタン押下中
	public void OnPointerDown( PointerEventData pointerEventData )
	{
		if (!this.enabled)
			return;
	
		isPointerDown = true;
		isPointerDownTime = Time.time;

		TweenScale (true);
	}

	// ボタン離した時
	public void OnPointerUp( PointerEventData pointerEventData )
	{
		if (!this.enabled)
			return;

		isPointerDown = false;

		if( this.trigger == Trigger.OnRelease )
		{
			Done();
		} 

		TweenScale (false);
	}

	void Update(){
		// ボタンを制限時間以上押し続けると反応する
		if (isPointerDown && trigger == Trigger.OnPress && (Time.time - isPointerDownTime) > longTapDuration) 
		{
			isPointerDown = false;
			Done();
		}
	}

	// ポインタ入場時
	public void OnPointerEnter (PointerEventData pointerEventData)
	{
		if (!this.enabled)
			return;

		if( mHighlighted ) return;
		mHighlighted = true;
		
		if( this.trigger == Trigger.OnMouseOver )
		{
			Done();
		}
	}

	// ポインタ退出時
	public void OnPointerExit (PointerEventData pointerEventData)
	{
		if (!this.enabled)
			return;

		if( !mHighlighted ) return;
		mHighlighted = false;

		if( this.trigger == Trigger.OnMouseOut )
		{
			// ポインタ再入場、再退出を繰り返した時にDone()が飛んでくるのを防ぐ
			mHighlighted = false;
			Done();
		}

		TweenScale(false);
	}

	public override void OnDisable ()
	{
		base.OnDisable ();
		// A zero scale marks that no default was captured. Otherwise the captured scale is put
		// back, in case a press tween was cut off.
		if (defaultScale != Vector3.zero)
			transform.localScale = defaultScale;
	}

	private void TweenScale(bool isPointerDown)
	{
		if (!isAutoTweenScale)
			return;
		TweenScaleInit ();
		var scale = isPointerDown ? defaultScale * tweenScale : defaultScale;
		transform.DOScale (scale, 0.3f);
	}

	public void TweenScaleInit()
	{
		if (!isAutoTweenScale)
			return;
		// defaultScale also serves as the "already initialised" flag, so the capture and pivot
		// move run only once per component.
		if (defaultScale != Vector3.zero)
			return;
		defaultScale = transform.localScale;
		RectTransform rect = GetComponent<RectTransform> ();
		if (rect != null) {
			// Moving the pivot to the centre would shift the drawn rect, so the position is offset
			// to match. Example: width 200, scale 1 and pivot.x 0 give an offset of +100.
			if (rect.pivot.x != 0.5f) {
				rect.AddLocalPositionX (- rect.localScale.x * rect.sizeDelta.x * (rect.pivot.x - 0.5f));
			}
			if (rect.pivot.y != 0.5f) {
				rect.AddLocalPositionY (- rect.localScale.y * rect.sizeDelta.y * (rect.pivot.y - 0.5f));
			}
			rect.pivot = tweenPivod;
		}
	}
}
