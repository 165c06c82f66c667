using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base of the game's sound outputs (AudioSource and CRI cue sources): the base volume the options
/// set, fades, pause, and the name of what is playing.
/// </summary>
public abstract class AppAudioSourceBase : MonoBehaviour
{
	// Only one sound at a time: a new Play stops the one before.
	public bool isSingle = true;

	private float _volumeBase = 1f;
	private DG.Tweening.Tweener fadeTweener;

	public abstract float volume { get; set; }
	public abstract bool isPlaying { get; }
	public virtual float time { get; set; }

	protected virtual float baseVolume {
		get { return _volumeBase; }
	}

	/// <summary>
	/// The option's volume; setting it also sets the output's volume.
	/// </summary>
	public float volumeBase {
		get { return _volumeBase; }
		set {
			_volumeBase = value;
			volume = value;
		}
	}

	public string currentName { get; private set; }

	protected void PlayBase(string name)
	{
		currentName = name;
	}

	protected void StopBase()
	{
		currentName = null;
		KillFade();
	}

	public virtual void Pause(bool sw)
	{
		if (fadeTweener != null) {
			if (sw) fadeTweener.Pause(); else fadeTweener.Play();
		}
	}

	/// <summary>Fades from silence up to the base volume, then calls back.</summary>
	public void FadeIn(float duration, Action callback = null)
	{
		KillFade();
		volume = 0f;
		fadeTweener = DOTween.To(() => volume, v => volume = v, baseVolume, duration);
		if (callback != null) fadeTweener.OnComplete(() => callback());
	}

	/// <summary>Fades down to silence, then calls back.</summary>
	public void FadeOut(float duration, Action callback = null)
	{
		KillFade();
		fadeTweener = DOTween.To(() => volume, v => volume = v, 0f, duration);
		if (callback != null) fadeTweener.OnComplete(() => callback());
	}

	private void KillFade()
	{
		if (fadeTweener != null) {
			fadeTweener.Kill();
			fadeTweener = null;
		}
	}
}
