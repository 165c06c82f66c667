using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

/// <summary>
/// ヘッダーのデフォルトタイプを使うコンポーネント
/// </summary>
public class HeaderDefaultComponent : HeaderComponent
{
	[SerializeField]
	private GameObject rankBaloon = null;

	[SerializeField]
	private Transform raycastTarget = null;

	[SerializeField]
	private GameObject objTitleParent = null;

	private IDictionary<int, ScreenTouchComponent> screenTouchList = new Dictionary<int, ScreenTouchComponent>();

#region MonoBehaviour
	protected override void Update()
	{
		UpdateTouchRoutine();
		base.Update();
	}
#endregion

#region user method
	private void UpdateTouchRoutine()
	{
		bool isEditor = false;

#if UNITY_EDITOR || UNITY_WEBGL
		isEditor = true;
#endif

		if (Input.touchCount > 0)
		{
			if (isEditor)
			{
				return;
			}

			foreach(var touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began)
				{
					Ray ray = AppMgrs.scene.cameraFront.ScreenPointToRay(touch.position);
					RaycastHit hit = new RaycastHit();

					if (Physics.Raycast(ray, out hit, Mathf.Infinity))
					{
						if (hit.transform == raycastTarget)
						{
							StartCoroutine(TouchRoutine(touch.fingerId, false));
						}
					}
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					RemoveScreenTouch(touch.fingerId);
				}
			}
		}
		else
		{
			if (!isEditor)
			{
				return;
			}

			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = AppMgrs.scene.cameraFront.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();

				if (Physics.Raycast(ray, out hit, Mathf.Infinity))
				{
					if (hit.transform == raycastTarget)
					{
						StartCoroutine(TouchRoutine(0, true));
					}
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				RemoveScreenTouch(0);
			}
		}
	}

	/// <summary>
	/// みんなのランキングを消す
	/// </summary>
	/// <param name="index"></param>
	private void RemoveScreenTouch(int index)
	{
		UtilComponent.SetActive(rankBaloon, false);

		if (screenTouchList.ContainsKey(index))
		{
			screenTouchList.Remove(index);
		}
	}

	private IEnumerator TouchRoutine(int index, bool isMouse)
	{
		if (!AppMgrs.page.currentPageInfo.pageCtrl.pageDispOpt.pageId.Equals(DEFINE_APP.PAGE_ID.ROOM))
		{
			UtilComponent.SetActive(rankBaloon, true);
		}

		if (screenTouchList.ContainsKey(index))
		{
			yield break;
		}
	}
#endregion

	public override void UpdateHeader(PanelDisplayOption panelDisplayOption)
	{
		UtilComponent.SetActive(objTitleParent, false);

		base.UpdateHeader(panelDisplayOption);
	}
}
