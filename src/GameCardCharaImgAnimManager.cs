/*
 * Init stores a callback that FinishAnimation invokes, and PlayParticle starts the serialized
 * particle system. Init must come before FinishAnimation.
 */
using System;
using UnityEngine;

public class GameCardCharaImgAnimManager : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem particle;

	private Action callbackFinishAniation;

	public void Init(Action callbackFinishAniation)
	{
		this.callbackFinishAniation = callbackFinishAniation;
	}

	private void FinishAnimation()
	{
		callbackFinishAniation();
	}

	private void PlayParticle()
	{
		particle.Play();
	}
}
