/*
 * One tab button. BtnInit registers a plain callback, while Init binds an index so a tap reports
 * that index to an Action<int>; both register on the same button. Toggle swaps the active and
 * inactive object sets, the text colour (gray when active, white otherwise) and the atlas sprite.
 * SetBadge and SetText update the badge and the label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TabButtonComponent : PrefabBehaviour
{
	public enum TAB_TYPE
	{
		NONE = 0,
		TOP_01 = 10,
		RIGHT_01 = 20
	}

	[SerializeField]
	private TAB_TYPE tabType;

	[SerializeField]
	private ButtonComponent btn;

	[SerializeField]
	private GameObject objBadge;

	[Header("TAB")]
	[SerializeField]
	private Text txt;

	[SerializeField]
	private SpriteAtlasUV atlasUV;

	[Header("Object")]
	[SerializeField]
	private GameObject[] objActives;

	[SerializeField]
	private GameObject[] objInActives;

	private Action<int> callback;

	/// <summary>
	/// Stays -1 until Init sets it.
	/// </summary>
	private int index = -1;

	public bool isActive
	{
		get;
		private set;
	}

	public void SetBadge(bool isBadge)
	{
		UtilComponent.SetActive(objBadge, isBadge);
	}

	public void BtnInit(Action cb)
	{
		if (btn != null)
		{
			btn.BtnInit(cb, ButtonComponent.Trigger.OnClick);
		}
	}

	public void Toggle(bool isActive)
	{
		this.isActive = isActive;
		UtilComponent.SetActive(objActives, this.isActive);
		UtilComponent.SetActive(objInActives, !this.isActive);
		UtilComponent.SetGraphicColor(txt, (!isActive) ? DEFINE_APP.COLOR.white : DEFINE_APP.COLOR.gray);
		UtilComponent.SetSpriteAtlasUV(atlasUV, (!isActive) ? "tab_inactive" : "tab_active");
	}

	public void SetText(string str)
	{
		UtilComponent.SetLabel(txt, str);
	}

	public void Init(int index, Action<int> callback)
	{
		this.index = index;
		this.callback = callback;
		if (btn != null)
		{
			btn.BtnInit(Callback, ButtonComponent.Trigger.OnClick);
		}
	}

	private void Callback()
	{
		// Init must have run, since this reads the callback it stores.
		callback(index);
	}
}
