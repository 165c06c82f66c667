/*
 * Plays an AudioClip through one Unity AudioSource, looking for it first in the preload cache,
 * then in Resources, and finally queuing a download on the access manager. When the clip starts, a
 * coroutine waits for the clip's length and then runs the callback given to Play.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class AppAudioSource : AppAudioSourceBase
{
	private enum PLAY_TYPE
	{
		PLAY,
		PLAY_ONESHOT,
	}

	//サウンド出力する個所
	public AudioSource	source;

	private	Action		callback;

	[SerializeField]
	private bool					isStreaming;
	[SerializeField]
	private PLAY_TYPE				playType;

	public override float	volume {
		get {
			return source.volume;
		}
		set {
			source.volume = value;
		}
	}
	
	public override bool isPlaying {
		get {
			return source.isPlaying;
		}
	}

	public override float	time {
		get {
			return source.time;
		}
		set {
			Debug.LogError( "TODO" );
		}
	}

	public void Stop ()
	{
		source.Stop();
		StopBase();
	}

	/// <summary>
	///サウンドを再生させる
	/// id形式は別クラスでFormat化しているので
	/// 連番(png,jpg)形式のidと同様の形式になると考えて下さい
	/// </summary>
	public void Play( string filePath , Action callback = null , Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL )
	{
		//同じBGMだったら鳴らしたままにしたいので処理を抜ける
		if ( filePath.Equals( currentName ) )
		{
			// A repeated request for the current name does not restart the clip; its callback runs
			// at once instead.
			if ( callback != null )
			{
				callback();
			}

			return;
		}

		this.callback = callback;

		AudioClip audioClip = null;

		//まずキャッシュから読み込みを実施
		if ( Cache.ContainsPreLoadAudioClip( filePath , isStreaming ) )
		{
			audioClip = Cache.GetPreLoadAudioClip( filePath , isStreaming );
			PlayAudioClip( filePath , audioClip );
		}
		else
		{
			// Resources lookups use Sounds/BGM/ for PLAY sources and Sounds/SE/ for PLAY_ONESHOT
			// ones.
			string prePath = ( playType == PLAY_TYPE.PLAY ) ? "Sounds/BGM/" : "Sounds/SE/";
			audioClip = Resources.Load( prePath + filePath ) as AudioClip ;
			if ( audioClip == null )
			{
				source.Stop();
				// Only the file name part of filePath is requested, and the download is cached as
				// PANEL whatever cacheType was passed.
				AudioAccess access = new AudioAccess( Path.GetFileName( filePath ) , GetAudioSuccess , GetAudioFailed , isStreaming, Cache.CACHE_TYPE.PANEL );
				AppMgrs.access.AccessSet( access , DEFINE_APP.ACCESS.LOADER_TYPE.None );
			}
			else
			{
				Cache.AddPreLoadAudioClip( filePath , audioClip , isStreaming, cacheType );
				PlayAudioClip( filePath , audioClip );
			}
		}
	}

	void PlayAudioClip ( string filePath , AudioClip audioClip )
	{
		source.Stop();
		source.clip = audioClip;
		source.Play();
		PlayBase( filePath );

		StartCoroutine( WaitPlayAudioFinish( source.clip.length ) );
	}

	IEnumerator WaitPlayAudioFinish ( float time )
	{
		// The callback is captured before waiting, so a later Play that replaces the field does
		// not change which callback this wait fires. Earlier waits are not stopped, so each still
		// fires after its own clip length.
		Action finishCallback = callback;
		yield return new WaitForSeconds( time );

		if ( finishCallback != null )
		{
			finishCallback();
		}
	}

	void GetAudioSuccess ( AudioAccess access , AudioClip clip )
	{
		PlayAudioClip( access.fileName , clip );
	}

	void GetAudioFailed ( Access access )
	{
		Stop();
	}
}
