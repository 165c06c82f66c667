/*
 * A slider that, after storing its value, applies it to the BGM, SE or voice source chosen by
 * optionType. For SE and voice it also plays a short preview.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionSliderAudioComponent : OptionSliderComponent
{
	// 値（カスタムゲッター・セッター）
	protected override float value
	{
		get
		{
			return base.value;
		}
		set
		{
			// While inactive, nothing is stored and the audio source is not changed.
			if(!isActive){ return;}
			base.value = value;
			switch(optionType)
			{
				case DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.MAIN_BGM_VOLUME:
				case DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.GAME_BGM_VOLUME:
					AppMgrs.audio.sourceBgm.volumeBase = value;
					break;
				case DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.MAIN_SE_VOLUME:
				case DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.GAME_SE_VOLUME:
					AppMgrs.audio.sourceSe.volumeBase = value;
					// 鳴ってない時だけ聴こえるように鳴らす
					if(!AppMgrs.audio.sourceSe.isPlaying){ AppMgrs.audio.PlaySe(DEFINE_APP.SE_ID.DONE, null, Cache.CACHE_TYPE.PANEL); }
					break;
				case DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.MAIN_VOICE_VOLUME:
				case DEFINE_APP.OPTION.OPTION_TYPE_FLOAT.GAME_VOICE_VOLUME:
					AppMgrs.audio.sourceVoice.volumeBase = value;
					// 鳴ってない時だけ聴こえるように鳴らす
					if (!AppMgrs.audio.sourceVoice.isPlaying) { AppMgrs.audio.PlayVoice(string.Format("v_splash_{0:D3}_01", Cache.user.GetRandomVoiceCharaID(true)), null, Cache.CACHE_TYPE.PANEL); }
					break;
			}
		}
	}
}
