/*
 * Carries the gift target and a callback into the gift modal; the callback receives the
 * character's playable voice map and a rank-up flag, and the caller supplies the prefab path.
 */
using System;
using System.Collections.Generic;

public class CharaPresentSelectModalDisplayOption : ModalDisplayOption
{

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="prefabPath">プレハブパス指定</param>
	/// <param name="userCharaData">UserCharaDatas</param>
	/// <param name="callback">ギフト送信後のコールバック</param>
	public CharaPresentSelectModalDisplayOption(string prefabPath, UserCharaData userCharaData, Action<Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>, bool> callback) : base(prefabPath)
	{
		this.userCharaData = userCharaData;

		this.callback = callback;
	}

	/// <summary>ギフト対象のキャラデータ</summary>
	public UserCharaData userCharaData { get; private set; }

	/// <summary>
	/// Called after a successful gift with the voice data and whether the trust rank rose.
	/// </summary>
	public Action<Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>, bool> callback { get; private set; }

}
