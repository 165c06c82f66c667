using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 画面をタッチした時に出るタッチ座標に関する処理
/// </summary>
public class ScreenTouchManager : ContentsBehaviour
{
	public Camera				tapTargetCamera			= null;		// HUD部より上の画面上で使えるTapRipple専用カメラ

	public DragDetector			dragDetector			= null;		// ドラッグ・タップのジャッジ用

	public IDictionary<int, ScreenTouchComponent>	screenTouchList = new Dictionary<int, ScreenTouchComponent>();

	private LinkedList<ScreenTouchComponent>	screenTapPool	= new LinkedList<ScreenTouchComponent>();

#region MonoBehaviour
	private void Update()
	{
		bool isEditor = false;

#if UNITY_EDITOR
		isEditor = true;
#endif

		if (Input.touchCount > 0)
		{
			if(isEditor)
			{
				return;
			}

			foreach(var touch in Input.touches)
			{
				if(touch.phase == TouchPhase.Began)
				{
					StartCoroutine(TouchRoutine(touch.fingerId, false));
				}
				else if(touch.phase == TouchPhase.Ended)
				{
					RemoveScreenTouch(touch.fingerId);
				}
			}

		}
		else if(Input.touchCount == 0)
		{
			if(!isEditor)
			{
				return;
			}

			if(Input.GetMouseButtonDown(0))
			{
				StartCoroutine(TouchRoutine(0, true));
			}
			else if(Input.GetMouseButtonUp(0))
			{
				RemoveScreenTouch(0);
			}
		}
	}
#endregion
#region user method
	private IEnumerator TouchRoutine(int index, bool isMouse)
	{
		if(screenTouchList.ContainsKey(index))
		{
			yield break;
		}
		
		UtilComponent.SetActive(tapTargetCamera.gameObject, true);
		ProcessIncrement();

		// 表示タップ取得
		ScreenTouchComponent screenTouch = GetScreenTap();
		
		// リストに登録
		screenTouchList.Add(index, screenTouch);

		// タッチ開始
		screenTouch.TouchStart();

		Vector2 currentPos = GetCurrentPosition(index, isMouse);

		while(screenTouchList.ContainsKey(index))
		{
			currentPos = GetCurrentPosition(index, isMouse);

			screenTouch.UpdatePosition(currentPos);

			yield return null;
		}

		RemoveScreenTouch(index);

		// タッチ終了
		screenTouch.TouchEnd();

		yield return new WaitForSeconds(1.7f);

		// タップの破棄
		PoolScreenTouch(screenTouch);
		
		ProcessDecrement();

		UtilComponent.SetActive(tapTargetCamera.gameObject, isProcess);
	}

	/// <summary>
	/// 現在のポジションを取得
	/// </summary>
	/// <param name="index">キー要素</param>
	/// <param name="isMouse">マウスかどうかのフラグ</param>
	private Vector2 GetCurrentPosition(int index, bool isMouse)
	{
		Vector2 currentPos = Vector2.zero;
		if(isMouse)
		{
			currentPos = Input.mousePosition;
		}
		else
		{
			currentPos = Gesture.GetTouch(index).position;
		}

		return currentPos;
	}
		
	/// <summary>
	/// タッチ情報をリストから削除
	/// </summary>
	/// <param name="index"></param>
	private void RemoveScreenTouch(int index)
	{
		if(screenTouchList.ContainsKey(index))
		{
			screenTouchList.Remove(index);
		}
	}

	/// <summary>
	/// 空きタップ取得
	/// </summary>
	/// <returns></returns>
	private ScreenTouchComponent GetScreenTap()
	{
		ScreenTouchComponent screenTouch = null;

		if(screenTapPool.Count > 0)
		{
			screenTouch = screenTapPool.First.Value;
			screenTapPool.RemoveFirst();
		}
		else
		{
			screenTouch = PrefabBehaviour.Load<ScreenTouchComponent>("Prefabs/Parts/Tap/TapAnimation", tapTargetCamera.transform, true, "tap");
			screenTouch.Init(tapTargetCamera);
		}
		UtilComponent.SetActive(screenTouch, true);

		return screenTouch;
	}

	/// <summary>
	/// タップの破棄
	/// </summary>
	/// <param name="screenTouch"></param>
	private void PoolScreenTouch(ScreenTouchComponent screenTouch)
	{
		screenTapPool.AddLast(screenTouch);
		UtilComponent.SetActive(screenTouch, false);
	}
#endregion

}
