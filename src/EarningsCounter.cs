/*
 * Writes a number or string into a fixed row of sprite slots, one character per slot from the
 * left, and applies one shared alpha to the slots.
 */
using UnityEngine;

/// <summary>
/// 数値を1文字ずつ数字スプライトで表示するカウンター.
/// 各文字のスプライト名は spriteNameFormat を (種類, 文字) で整形したもの.
/// </summary>
public class EarningsCounter : MonoBehaviour
{
	[SerializeField] private SpriteAtlasUV[] characters = new SpriteAtlasUV[0];	// 左から順の表示枠
	[SerializeField] private string _spriteNameFormat = "{0}_{1}";

	private float _alpha = 1f;

	public string spriteNameFormat
	{
		get { return _spriteNameFormat; }
		set { _spriteNameFormat = value; }
	}

	public float alpha
	{
		get { return _alpha; }
		set
		{
			_alpha = value;
			for (int i = 0; i < characters.Length; i++)
			{
				// Unassigned slots are skipped here and in Set.
				if (characters[i] != null) characters[i].SetImageColor(new Color(1f, 1f, 1f, _alpha));
			}
		}
	}

	public void Set(int value)
	{
		Set(value.ToString(), string.Empty);
	}

	public void Set(int value, string spriteType, string symbol = "")
	{
		// The symbol goes in front: "+" with 250 gives "+250", which needs four slots.
		Set(symbol + value.ToString(), spriteType);
	}

	public void Set(string value)
	{
		Set(value, string.Empty);
	}

	/// <summary>
	/// 表示枠より長い文字列は先頭から枠の数だけ、余った枠は非表示.
	/// </summary>
	private void Set(string text, string spriteType)
	{
		for (int i = 0; i < characters.Length; i++)
		{
			SpriteAtlasUV character = characters[i];
			if (character == null) continue;
			bool isShow = i < text.Length;
			character.gameObject.SetActive(isShow);
			if (isShow)
			{
				// With the default format, type "gold" and character '7' give "gold_7"; an empty
				// type gives "_7".
				character.spriteName = string.Format(_spriteNameFormat, spriteType, text[i]);
				// Reapplied so a slot shown again matches the current alpha.
				character.SetImageColor(new Color(1f, 1f, 1f, _alpha));
			}
		}
	}
}
