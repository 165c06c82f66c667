/*
 * Sets up a card view from either a user's card or a master card id, then wires the tap and
 * long-tap callbacks onto its select button and long-tap area. Both public Init overloads fill the
 * base view first, record the leader or guest flag, and then share the private Init, which binds
 * the buttons and calls DisplayIcon when either flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDataViewComponent : CardDataView
{
	private System.Action callbackOnTapCard;

	private System.Action callbackOnLongTapCard;

	private bool isLeader;

	private bool isGuest;

	[SerializeField]
	private GameObject objIcon;

	[SerializeField]
	private SpriteAtlasUV sprIcon;

	[SerializeField]
	private Text txtIcon;

	[SerializeField]
	private Outline outline;

	public void Init(UserCardData userCard, System.Action callbackOnTapCard, System.Action callbackOnLongTapCard, bool isLeader)
	{
		Init(userCard);
		this.isLeader = isLeader;
		Init(callbackOnTapCard, callbackOnLongTapCard);
	}

	/// <summary>
	/// The master card is looked up in Cache.mst.card by id, and isGuest defaults to true for this
	/// overload.
	/// </summary>
	public void Init(int mstCardId, System.Action callbackOnTapCard, System.Action callbackOnLongTapCard, bool isGuest = true)
	{
		Init(Cache.mst.card[mstCardId]);
		this.isGuest = isGuest;
		Init(callbackOnTapCard, callbackOnLongTapCard);
	}

	private void Init(System.Action callbackOnTapCard, System.Action callbackOnLongTapCard)
	{
		this.callbackOnTapCard = callbackOnTapCard;
		this.callbackOnLongTapCard = callbackOnLongTapCard;
		InitBtn();
		if (isLeader || isGuest)
		{
			DisplayIcon();
		}
	}

	private void InitBtn()
	{
		if (selectBtn != null)
		{
			selectBtn.BtnInit(this.callbackOnTapCard);
		}
		if (longTapContents != null)
		{
			longTapContents.Init(this.callbackOnLongTapCard);
		}
	}

	private void DisplayIcon()
	{
		if (!isLeader || !isGuest)
		{
			return;
		}
	}
}
