/*
 * Front end for three AppCriAtomSourse outputs, for BGM, sound effects and voice. It turns IDs and
 * special cue names into cue names and hands them to the matching source. InitValume copies the
 * stored option volumes onto each source's volumeBase.
 */
using UnityEngine;
using System;

/// <summary>
/// アプリケーションのフレームで動作するオーディオマネージャ
/// </summary>
public class AppAudioManager : ContentsBehaviour
{


	//サウンド出力する個所
	public AppCriAtomSourse		sourceBgm;
	public AppCriAtomSourse		sourceSe;
	public AppCriAtomSourse		sourceVoice;


	public void InitValume ()
	{
		sourceBgm.volumeBase = Cache.kvsOption.bgmVolume;
		sourceSe.volumeBase = Cache.kvsOption.seVolume;
		sourceVoice.volumeBase = Cache.kvsOption.voiceVolume;
	}

	public void PlaySe( DEFINE_APP.SE_ID seId , Action callback = null , Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL )
	{
		// IDs with no entry in SE_CUE_NAME are ignored, and the callback is never called for them.
		if ( DEFINE_APP.SE_CUE_NAME.ContainsKey( seId ) )
		{
			PlaySe( DEFINE_APP.SE_CUE_NAME[ seId ] , callback , cacheType );
		}
	}

	public void PlaySe ( string cueName , Action callback = null , Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL )
	{
		sourceSe.Play( cueName , callback , cacheType );
	}
	
	public void StopSe ()
	{
		sourceSe.Stop();
	}
	
	public void PlayBgm ( DEFINE_APP.BGM_ID bgmId , Action callback = null , Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.SCENE )
	{
		// A zero ID means silence rather than a cue.
		if ( bgmId == 0 )
		{
			StopBgm();
		}
		else
		{
			PlayBgm( ( int )bgmId , callback , cacheType );
		}
	}

	public void PlayBgm ( int bgmId, Action callback = null , Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.SCENE )
	{
		// The ID is zero-padded to four digits, so 12 becomes the cue name bgm_0012.
		PlayBgm( GetCueName( "bgm_{0:D4}" , bgmId ) , callback , cacheType );
	}

	public void PlayBgm ( string cueName , Action callback = null , Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.SCENE )
	{
		// DEFAULT and ROOM are replaced by the cue names stored in the options. NONE stops the
		// BGM, and KEEP leaves whatever is playing untouched.
		switch ( cueName )
		{
		case "DEFAULT":
			cueName = Cache.kvsOption.mainBgmCueName;
			break;
		case "ROOM":
			cueName = Cache.kvsOption.roomBgmCueName;
			break;
		case "NONE":
			StopBgm();
			return;
		case "KEEP":
			return;
		}

		// A null or empty name, or the cue already set on the BGM source, starts nothing. In that
		// case the current track is not restarted and callback is not called.
		if ( !string.IsNullOrEmpty( cueName ) && !cueName.Equals( sourceBgm.source.cueName ) )
		{
			sourceBgm.Play( cueName , callback , cacheType );
		}
	}

	public void PauseBgm( bool sw )
	{
		sourceBgm.Pause( sw );
	}

	public void StopBgm ()
	{
		sourceBgm.Stop();
	}


	public void PlayVoice ( string cueName , Action callback = null , Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL )
	{
		sourceVoice.Play( cueName , callback , cacheType );
	}
	
	public void StopVoice ()
	{
		sourceVoice.Stop();
	}

	string GetAudioName ( string fileNameFormat , int soundId )
	{
		return string.Format( fileNameFormat , soundId );
	}


	string GetCueName ( string fileNameFormat , int soundId )
	{
		return string.Format( fileNameFormat , soundId );
	}

}
