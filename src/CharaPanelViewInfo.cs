/*
 * Maps a panel TYPE to a bit-flag set of LAYERs and answers, layer by layer, whether it is on.
 * Each instance builds its own type-to-layer table in the constructor and keeps the mask for the
 * given type, and every is* property tests one flag through IsActive.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaPanelViewInfo
{
	/// <summary>
	/// Each value is a separate power of two, so layers combine with | into one mask.
	/// </summary>
	public enum LAYER
	{
		NULL = 0,
		STAND = 1,
		STAND_SHADOW = 2,
		NAME_PLATE = 4,
		PHRASE = 8,
		MESSAGE = 0x10,
		AVATOR = 0x20
	}

	public enum TYPE
	{
		NULL = 0,
		GRANDPA = 1,
		CHARA_ONLY = 2,
		CHARA_NAME_PLATE = 3,
		CHARA_PHRASE = 4,
		CHARA_AVATTOR = 5,
		CHARA_MESSAGE = 6
	}

	public Dictionary<TYPE, LAYER> typeLayer;

	private LAYER layer;

	private TYPE type;

	public int charaId
	{
		get;
		private set;
	}

	public bool isCharaStand
	{
		get
		{
			return IsActive(LAYER.STAND);
		}
	}

	public bool isCharaNamePlate
	{
		get
		{
			return IsActive(LAYER.NAME_PLATE);
		}
	}

	public bool isCharaPhrase
	{
		get
		{
			return IsActive(LAYER.PHRASE);
		}
	}

	public bool isCharaAvator
	{
		get
		{
			return IsActive(LAYER.AVATOR);
		}
	}

	public bool isMessage
	{
		get
		{
			return IsActive(LAYER.MESSAGE);
		}
	}

	public bool isShadow
	{
		get
		{
			return IsActive(LAYER.STAND_SHADOW);
		}
	}

	/// <summary>
	/// Without a type argument the mask is STAND | NAME_PLATE.
	/// </summary>
	public CharaPanelViewInfo(int charaId, TYPE type = TYPE.CHARA_NAME_PLATE)
	{
		Dictionary<TYPE, LAYER> dictionary = new Dictionary<TYPE, LAYER>();
		dictionary.Add(TYPE.NULL, LAYER.NULL);
		dictionary.Add(TYPE.GRANDPA, LAYER.STAND | LAYER.STAND_SHADOW);
		dictionary.Add(TYPE.CHARA_ONLY, LAYER.STAND);
		dictionary.Add(TYPE.CHARA_NAME_PLATE, LAYER.STAND | LAYER.NAME_PLATE);
		dictionary.Add(TYPE.CHARA_PHRASE, LAYER.STAND | LAYER.NAME_PLATE | LAYER.PHRASE);
		dictionary.Add(TYPE.CHARA_MESSAGE, LAYER.STAND | LAYER.MESSAGE);
		dictionary.Add(TYPE.CHARA_AVATTOR, LAYER.NAME_PLATE | LAYER.AVATOR);
		typeLayer = dictionary;
		this.charaId = charaId;
		InitLayer(type);
	}

	private void InitLayer(TYPE type)
	{
		this.type = type;
		// The table holds all seven defined TYPE values, so lookups for those always succeed.
		layer = typeLayer[type];
	}

	public bool IsActive(LAYER layer)
	{
		// True when any bit is shared: with mask STAND | NAME_PLATE (5), PHRASE (8) gives 5 & 8 =
		// 0, so false; a combined argument is true if any one of its bits is set.
		return (this.layer & layer) > LAYER.NULL;
	}
}
