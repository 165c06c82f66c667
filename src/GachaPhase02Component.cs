/*
 * Runs the second stage of the gacha animation. Init creates one glass per animation unit, shifts
 * them to sit centred in the fixed row of slot transforms, and picks normal or platinum shelf art.
 * AnimationStart fades in from white and plays the clip, adding rainbow or white particles for
 * platinum orders. ProbabilityVariationAnimation starts a glass effect and also unlocks the skip
 * button, because isPlaying starts true. The skip button, or a direct AnimStartFadeOut call, fades
 * to white and then AnimationFinish hands the created glasses to the finish callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DEFINE = DEFINE_APP;

/// <summary>
/// GachaPhase02Component
/// </summary>
public class GachaPhase02Component: GachaPhaseComponentBase
{
	[SerializeField]
	private Animation anim;
	[SerializeField]
	private AnimationClip animClipPhase02;
	[SerializeField]
	private Transform[] trGlassParentArray;

	// パーティクル
	[SerializeField]
	private ParticleSystem particlePhase02RotateRainbow;
	[SerializeField]
	private ParticleSystem particlePhase02BackRainbow;
	[SerializeField]
	private ParticleSystem particlePhase02RotateWhite;
	[SerializeField]
	private ParticleSystem particlePhase02BackWhite;

	[SerializeField]
	private ButtonComponent skipButton;

	[SerializeField]
	private SpriteRenderer sprShelf;
	[SerializeField]
	private Sprite sprShelfNormal;
	[SerializeField]
	private Sprite sprShelfPlatinum;

	[SerializeField]
	private SpriteRenderer sprCounter;
	[SerializeField]
	private Sprite sprCounterNormal;
	[SerializeField]
	private Sprite sprCounterPlatinum;

	private Action<GachaGlassComponent[]> callbackFinishPhase02;
	private bool isWiteOut = false;
	private int glassStartIndex;
	private int glassEndIndex;
	private List<GachaGlassComponent> glassList = new List<GachaGlassComponent>();
	private bool isPlaying = true;

	/// <summary>
	/// 演出02の初期化処理
	/// </summary>
	/// <param name="callbackFinishPhase02">Callback</param>
	public void Init(Action<GachaGlassComponent[]> callbackFinishPhase02)
	{
		AppDebug.LogError ("GachaPhase02Component.Init", "Develop");
		this.callbackFinishPhase02 = callbackFinishPhase02;

		// 今回の演出で使用する最初のビンのindex
		int useCount = (int)((this.trGlassParentArray.Length - this.animationCtrl.gachaAnimationData.unitList.Count) * 0.5f);
		// useCount is the number of unused slots on the left, truncated. With 10 slots and 3
		// units, (10 - 3) * 0.5 = 3.5 becomes 3, so start is 3 and end is 2 + 3 = 5.
		this.glassStartIndex = 0;
		this.glassStartIndex += useCount;
		this.glassEndIndex = (this.animationCtrl.gachaAnimationData.unitList.Count - 1) + useCount;

		// 位置の修正
		Vector3 fixPos = this.trGlassParentArray[this.glassStartIndex].localPosition;
		// Glasses are loaded into parents 0 upward, so those first parents are shifted by the
		// offset between slot 0 and the start slot. In the example above, parents 0 to 2 move onto
		// the positions of slots 3 to 5.
		Vector3 diffPos = fixPos - this.trGlassParentArray[0].localPosition;
		for (int index = 0; index <= (this.glassEndIndex - this.glassStartIndex); ++index)
		{
			this.trGlassParentArray[index].localPosition = this.trGlassParentArray[index].localPosition + diffPos;
		}

		for (int i = 0; i < this.animationCtrl.gachaAnimationData.unitList.Count; i++)
		{
			GachaAnimationUnitData unit = this.animationCtrl.gachaAnimationData.unitList[i];
			var glassPrefab = PrefabBehaviour.Load<GachaGlassComponent>("Prefabs/Parts/Gacha/Animation/GachaGlass", this.trGlassParentArray[i]);

			glassPrefab.InitPhase02(unit);

			// ビンを先に出現させておく
			glassPrefab.Show();

			// 画面にアタッチしてるのでナンバリングして見やすくしておく
			glassPrefab.gameObject.name += i.ToString();

			this.glassList.Add(glassPrefab);
		}


		Sprite sprTemp = this.animationCtrl.gachaAnimationData.isPlatinumOrder ? this.sprShelfPlatinum : this.sprShelfNormal;
		this.sprShelf.sprite = sprTemp;

		sprTemp = this.animationCtrl.gachaAnimationData.isPlatinumOrder ? this.sprCounterPlatinum : this.sprCounterNormal;
		this.sprCounter.sprite = sprTemp;

		this.skipButton.BtnInit( OnSkipButton );
	}

	/// <summary>
	/// 演出02表示開始
	/// </summary>
	public void AnimationStart()
	{
		this.animationCtrl.WhiteShow(true);
		this.animationCtrl.WhiteOut(null, 0.4F);

		// プラチナの場合はパーティクルを再生
		if(this.animationCtrl.gachaAnimationData.isPlatinumOrder)
		{
			if(this.animationCtrl.gachaAnimationData.doorEffectType.Equals(DEFINE.GACHA.DOOR_EFFECT_TYPE.RAINBOW))
			{
				// 虹演出
				this.particlePhase02RotateRainbow.Play();
				this.particlePhase02BackRainbow.Play();
			}
			else
			{
				// それ以外白色確定演出
				this.particlePhase02RotateWhite.Play();
				this.particlePhase02BackWhite.Play();
			}
		}

		this.anim.Play(this.animClipPhase02.name);
	}

	/// <summary>
	/// スキップボタン押下時
	/// </summary>
	void OnSkipButton()
	{
		// isPlaying starts true and is cleared only by ProbabilityVariationAnimation, so the skip
		// is ignored until that has run.
		if (this.isPlaying) {return;}

		// フェードアウトからの終了
		this.AnimStartFadeOut();
	}

	/// <summary>
	/// 演出02表示終了(フェードバック開始)
	/// </summary>
	public void AnimStartFadeOut()
	{
		// Keeps the white fade, and therefore the finish callback, from running twice.
		if (this.isWiteOut == true){return;}
		this.isWiteOut = true;
		this.animationCtrl.WhiteIn(this.AnimationFinish, 0.2F);
	}

	/// <summary>
	/// 演出02表示終了
	/// </summary>
	public void AnimationFinish()
	{
		this.anim.Stop ();

		// パーティクルを停止
		if (this.animationCtrl.gachaAnimationData.isPlatinumOrder)
		{
			// All four systems are stopped whichever pair was played. They are only started for
			// platinum orders, hence the same condition here.
			this.particlePhase02RotateRainbow.Stop();
			this.particlePhase02BackRainbow.Stop();
			this.particlePhase02RotateWhite.Stop();
			this.particlePhase02BackWhite.Stop();
		}

		if(this.callbackFinishPhase02 != null)
		{
			this.callbackFinishPhase02(this.glassList.ToArray());
		}
	}


	/// <summary>
	/// レア以上確定を出す
	/// </summary>
	/// <param name="glassIndex">Glass index.</param>
	public void ProbabilityVariationAnimation(int glassIndex)
	{
		this.isPlaying = false;
		// glassIndex counts slot positions, and indexes outside start..end have no glass and are
		// ignored. Subtracting start maps, for example, slot 4 to glassList[1].
		if (glassIndex < this.glassStartIndex) {return;}
		if (glassIndex > this.glassEndIndex) {return;}

		// ナンバーの重複を防ぐために有効なインデックスに変形
		int fixGlassIndex = (glassIndex - this.glassStartIndex);

		glassList [fixGlassIndex].ProbabilityVariationAnimationStart ();
	}


}
