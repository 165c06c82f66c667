/*
 * A slide selector whose entries are the BGM list names. Selecting an entry stores its index and
 * starts playing that track.
 */
using UnityEngine;

public class OptionSlideSelectBGMComponent : OptionSlideSelectComponent
{
	// テキストオプションの配列
	private string[] _options;
	protected override string[] options
	{
		get
		{
			// Built once from BGM_LIST and kept, so option index i matches BGM_LIST[i].
			if (_options == null) {
				_options = new string[DEFINE_APP.OPTION.BGM_LIST.Length];
				for (int i = 0; i < DEFINE_APP.OPTION.BGM_LIST.Length; i++) {
					_options[i] = DEFINE_APP.OPTION.BGM_LIST[i].name;
				}
			}
			return _options;
		}
	}

	// 値
	protected override int value
	{
		get
		{
			return base.value;
		}
		set
		{
			// Choosing the current track again does nothing, so it is not restarted.
			if (this.value == value) { return; }
			if (!isActive) { return; }
			base.value = value;
			// The stored index selects the cue from BGM_LIST, in the same order as the option
			// labels.
			AppMgrs.audio.PlayBgm(DEFINE_APP.OPTION.BGM_LIST[value].cueName, null, Cache.CACHE_TYPE.SCENE);
		}
	}

}
