/*
 * Wraps a CriAtomSource as the app's audio source: volume and pause pass straight through, and
 * play state is read from the source status. Play starts a cue and can start a coroutine that
 * fires a callback when the cue, or all playback, ends. Stop clears the cue name, which also ends
 * that wait. RePlays restarts looping cues that are no longer playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[Serializable]
public class AppCriAtomSourse : AppAudioSourceBase
{
	public CriAtomSource source;

	public override float volume
	{
		set {
			source.volume = value;
		}
		get {
			return source.volume;
		}
	}


	protected override float baseVolume
	{
		get {
			return Cache.kvsOption.bgmVolume;
		}
	}

	public override bool isPlaying {
		get
		{
			// Prep counts as playing, so a cue that is still being prepared is not treated as
			// stopped.
			return source.status.Equals(CriAtomSource.Status.Prep) || source.status.Equals(CriAtomSource.Status.Playing);
		}
	}

	public bool isEnd {
		get
		{
			return source.status.Equals (CriAtomSource.Status.PlayEnd);
		}
	}

	public override void Pause(bool sw)
	{
		source.Pause(sw);
		base.Pause (sw);
	}


	public void Stop()
	{
		source.Stop();
		source.cueName = string.Empty;
		StopBase ();
	}

	public static void RePlays() {
		AppCriAtomSourse[] sources = GameObject.FindObjectsOfType<AppCriAtomSourse>();
		foreach(AppCriAtomSourse source in sources) {
			source.RePlay();
		}
	}

	public void RePlay() {
		if (!string.IsNullOrEmpty(currentName)) {
			if (source.status == CriAtomSource.Status.Playing) {
				return;
			}
			// ループでない場合は実行しない
			if (!source.loop) {
				return;
			}
			source.cueName = currentName;
			source.Play();
		}
	}

	public void Play(string cueName, Action callback = null, Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL, bool isAllEnd = false)
	{
		if (string.IsNullOrEmpty (cueName))
			return;
		// A looping cue that is already set on the source is left running rather than restarted.
		if (source.loop && cueName.Equals (source.cueName))
			return;

		if (isSingle)
			source.Stop();
		source.cueName = cueName;
		source.Play();
		PlayBase (cueName);
		if (callback != null)
			StartCoroutine (CheckPlayEnd (cueName, callback, isAllEnd));

	}

	private IEnumerator CheckPlayEnd(string cueName, Action callback, bool isAllEnd)
	{
		while (source.status.Equals (CriAtomSource.Status.Prep)) {
			yield return null;
		}

		// Without isAllEnd the wait ends when the source stops playing or its cue name changes, as
		// a later Play or Stop does. With isAllEnd only the end of playback counts.
		while (!isAllEnd && cueName.Equals (source.cueName) && isPlaying) {
			yield return null;
		}

		while(isPlaying && isAllEnd) {
			yield return null;
		}
		
		if (callback != null)
			callback ();
	}

	protected void OnApplicationPause(bool pause)
	{
		source.Pause(pause);
	}

	public long GetCueLength(string cueSheetName)
	{
		return GetCueInfo (cueSheetName).length;
	}

	private CriAtomEx.CueInfo GetCueInfo(string cueSheetName)
	{
		return GetCueInfo (cueSheetName, source);
	}

	private CriAtomEx.CueInfo GetCueInfo(string cueSheetName, CriAtomSource source)
	{
		// Reads info for whichever cue is currently set on the source, looked up in the cue sheet
		// named by the caller.
		CriAtomExAcb acb = CriAtom.GetAcb(cueSheetName);
		CriAtomEx.CueInfo info;
		acb.GetCueInfo(source.cueName, out info);
		return info;
	}
}
