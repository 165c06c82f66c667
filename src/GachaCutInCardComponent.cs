/*
 * Drives the gacha card cut-in effect and the card-name plate that goes with it. Init on
 * GachaCutInCardComponent reads the card's master data and picks one of two layouts from its
 * rarity: a standing picture below SSR, or a still image at SSR and above. It also picks the
 * particle set that matches the card's attribute. Later public calls play the matching animation
 * clip, particles and sounds, and report the name-plate, skip and end steps back to the owning
 * GachaCutInAnimationComponent. GachaCutInCardNameComponent builds the name plate, icon, rarity
 * stars and splash from a card id, and must also be set up through Init before its play methods
 * are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Lanbeno.Component;

public class GachaCutInCardComponent : ContentsBehaviour {
	[HeaderAttribute("共通")]
	[SerializeField] private Animation anim;
	[SerializeField] private ParticleSystem particleCutInFront;
	[SerializeField] private ParticleSystem particleCutInBack;
	[SerializeField] private SpriteRenderer whiteInImage;

	[HeaderAttribute("CutInStand")]
	[SerializeField] private GameObject objStand;
	[SerializeField] private AnimationClip animClipCutInCardStandShort;
	[SerializeField] private GameImageView imgCardStandBase;
	[SerializeField] private GameImageView imgCardStandFade;
	[SerializeField] private ParticleSystem particleCardStandBaseBitter;
	[SerializeField] private ParticleSystem particleCardStandBaseSweet;
	[SerializeField] private ParticleSystem particleCardStandBaseFresh;
	/// <summary>
	/// Chosen in Init from the three attribute-specific stand particles; it stays null for a stand
	/// card whose attribute is not 1, 2 or 3, and the stand particle methods check for that.
	/// </summary>
	private ParticleSystem particleCardStandBase;

	[HeaderAttribute("CutInStill共通")]
	[SerializeField] private GameObject objStill;
	[SerializeField] private AnimationClip animClipCutInCardStillShort;
	[SerializeField] private GameImageView imgCardStill;
	[SerializeField] private ParticleSystem particleShootingStar;
	[SerializeField] private ParticleSystem particleShootingStarBitter;
	[SerializeField] private ParticleSystem particleShootingStarSweet;
	[SerializeField] private ParticleSystem particleShootingStarFresh;
	[SerializeField] private ParticleSystem shootingStarUnderText;
	[SerializeField] private ParticleSystem particleShootingStarUnderTextBitter;
	[SerializeField] private ParticleSystem particleShootingStarUnderTextSweet;
	[SerializeField] private ParticleSystem particleShootingStarUnderTextFresh;
	[SerializeField] private ParticleSystem particleLensFlareSide;
	[SerializeField] private ParticleSystem particleSplash;
	[SerializeField] private ParticleSystem particleSplashBitter;
	[SerializeField] private ParticleSystem particleSplashSweet;
	[SerializeField] private ParticleSystem particleSplashFresh;

	[HeaderAttribute("CutInStillUR")]
	[SerializeField] private ParticleSystem particleLensFlareSideUR;
	[SerializeField] private ParticleSystem particleVoiceText;
	[SerializeField] private GameObject blackOut;
	[SerializeField] private GameObject curtain;
	[SerializeField] private GameObject imageFaintLightUnderText;
	[SerializeField] private GameObject imageFaintLightUnderShootingStar;
	[SerializeField] private GameImageView imgURVoice;
	[SerializeField] private GameImageView imgURVoiceSub;
	[SerializeField] private ParticleSystem shootingStarUnderTextSub;
	[SerializeField] private ParticleSystem particleShootingStarUnderTextSubBitter;
	[SerializeField] private ParticleSystem particleShootingStarUnderTextSubSweet;
	[SerializeField] private ParticleSystem particleShootingStarUnderTextSubFresh;



	/// <summary>
	/// Init sets these flags and the other methods branch on them, so Init must run first. A stand
	/// card and a still card are mutually exclusive, and isSSRAnimation can only be true together
	/// with isStillAnimation.
	/// </summary>
	private bool isStandAnimation = false;
	private bool isStillAnimation = false;
	private bool isSSRAnimation = false;
	/// <summary>
	/// Clip time that SSR cards start the still clip from in AnimationStart; at 0 the clip plays
	/// from its start.
	/// </summary>
	private float ssrAnimationStartTiming = 0f;
	/// <summary>
	/// Seconds that AnimationWaitUR holds the still clip paused before WaitAnimationStillCutin
	/// resumes it.
	/// </summary>
	private float waitTime = 2f;
	private GachaCutInAnimationComponent cutinComponent;
	private MstCardData mstCard;
	private GachaAnimationUnitData unitData;


	public void Init(GachaCutInAnimationComponent cutinComponent, GachaAnimationUnitData unitData) {
		this.cutinComponent = cutinComponent;
		this.unitData = unitData;
		// mst
		var itemId = unitData.itemId;
		// Looked up once here and kept for the rarity checks made later in the lens flare, voice
		// text and sound methods.
		mstCard = Cache.mst.card[itemId];
		// レア立ち絵か
		isStandAnimation = (Cache.mst.card[itemId].rarityId < (int)DEFINE_APP.CARD.RARITY.SSR);
		// SSR以上はスチル表示
		isStillAnimation = ( !( Cache.mst.card[itemId].rarityId < (int)DEFINE_APP.CARD.RARITY.SSR) );
		// SSRか
		isSSRAnimation = (Cache.mst.card[itemId].rarityId == (int)DEFINE_APP.CARD.RARITY.SSR);
		UtilComponent.SetActive(objStand ,isStandAnimation);
		// Exactly one of the two layout roots is left active.
		UtilComponent.SetActive(objStill, !isStandAnimation);
		
		if(isStandAnimation) {
			// create image
			var imageAccess = new ImageAccess(GameImageView.GetCardImageName(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND, mstCard, 1),
				(ImageAccess _accessS, Texture2D tex) => {
					// set image
					imgCardStandBase.SetTexture(tex);
					imgCardStandFade.SetTexture(tex);
				},
				(Access _accessE) => {
				}, false);

			AppMgrs.access.AccessSet(imageAccess, DEFINE_APP.ACCESS.LOADER_TYPE.None);

			// キャラクターの色にあわせてパーティクル色分け
			switch (mstCard.attribute) {
				case 2:
					particleCardStandBase = particleCardStandBaseBitter;
				break;
				case 1:
					particleCardStandBase = particleCardStandBaseSweet;
				break;
				case 3:
					particleCardStandBase = particleCardStandBaseFresh;
				break;
			}
		}

		// スチルのカットイン
		if(isStillAnimation) {
			// Still cards load their image directly through the view, unlike the stand path, which
			// goes through an ImageAccess request.
			imgCardStill.LoadCardImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STILL, mstCard, 1);
			// Turned on for every still card first; the SSR branch below turns them off again, so
			// only cards above SSR keep them.
			UtilComponent.SetActive(blackOut, true);
			UtilComponent.SetActive(curtain, true);
			UtilComponent.SetActive(imageFaintLightUnderText, true);
			UtilComponent.SetActive(imageFaintLightUnderShootingStar, true);
			// キャラクターの色にあわせてパーティクル色分け
			switch (mstCard.attribute) {
				case 2:
				particleShootingStar = particleShootingStarBitter;
				shootingStarUnderText = particleShootingStarUnderTextBitter;
				shootingStarUnderTextSub = particleShootingStarUnderTextSubBitter;
				particleSplash = particleSplashBitter;
				break;
				case 1:
				particleShootingStar = particleShootingStarSweet;
				shootingStarUnderText = particleShootingStarUnderTextSweet;
				shootingStarUnderTextSub = particleShootingStarUnderTextSubSweet;
				particleSplash = particleSplashSweet;
				break;
				case 3:
				particleShootingStar = particleShootingStarFresh;
				shootingStarUnderText = particleShootingStarUnderTextFresh;
				shootingStarUnderTextSub = particleShootingStarUnderTextSubFresh;
				particleSplash = particleSplashFresh;
				break;
			}
			// SSRのカットインの処理
			if(isSSRAnimation) {
				UtilComponent.SetActive(blackOut, false);
				UtilComponent.SetActive(curtain, false);
				UtilComponent.SetActive(imageFaintLightUnderText, false);
				UtilComponent.SetActive(imageFaintLightUnderShootingStar, false);
				// SSR cards show no voice text images and no under-text shooting star; the Sub
				// shooting star keeps whatever active state it already has.
				UtilComponent.SetActive(imgURVoice.gameObject, false);
				UtilComponent.SetActive(imgURVoiceSub.gameObject, false);
				UtilComponent.SetActive(shootingStarUnderText.gameObject, false);
			} else {
				// Cards above SSR load both voice text images by card id and show them.
				var cardId = Cache.mst.card[itemId].cardId;
				imgURVoice.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_VOICETEXT, cardId, null);
				imgURVoiceSub.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_VOICETEXT_SUB, cardId, null);
				UtilComponent.SetActive(imgURVoice.gameObject, true);
				UtilComponent.SetActive(imgURVoiceSub.gameObject, true);

			}
		}
	}

	public void AnimationStart() {
		// Stops any clip still running before the one for this card is started.
		anim.Stop();
		if(isStandAnimation) {
			anim.Play(animClipCutInCardStandShort.name);
		}else { 
			// ssrならアニメさせるところを変更
			if(isSSRAnimation) {
				// For SSR the still clip's time is set through its AnimationState before Play, so
				// the effect begins at ssrAnimationStartTiming.
				anim[animClipCutInCardStillShort.name].time = ssrAnimationStartTiming;
			}
			anim.Play(animClipCutInCardStillShort.name);
			
		}
	}

	public void AnimationStop() {
		// Switches the skip button's sound to DONE before the animation is stopped.
		cutinComponent.btnSkipCutin.seId = DEFINE_APP.SE_ID.DONE; 
		anim.Stop();
	}

	// SSR以外の場合、演出を一時停止する
	public void AnimationWaitUR() {
		if( isSSRAnimation == false) {
			// Setting speed to 0 freezes the still clip at its current frame; the coroutine sets
			// it back to 1 after waitTime, 2 seconds by default. SSR cards never pause.
			anim[animClipCutInCardStillShort.name].speed = 0;
			StartCoroutine(WaitAnimationStillCutin(waitTime));
		}
		
	}


	// カットイン時のアニメーション 名前
	public void CutInCardNameStart() {
		cutinComponent.CutInCardNameAnimationStart();
	}
	// カットイン終了時のアニメーション 名前
	public void CutInCardNameOut() {
		cutinComponent.CutInCardNameAnimationOut();
	}

	// skip可能になったよ
	public void OnEnableSkipCutin() {
		cutinComponent.OnEnableSkipCutin();
	}

	/// <summary>
	/// Despite its name, this only tells the owning component that the cut-in has ended.
	/// </summary>
	public void FadeIn() {
		cutinComponent.OnEndCutin();
	}

	public void Appear() {
		particleCutInFront.Play();
		particleCutInBack.Play();
	}
	
	public void AppearInSSR() {
		// SSR前にパーティクルが切り替わってしまうので、SSRのみイベントから参照
		if( isSSRAnimation) {
			particleCutInFront.Play();
			particleCutInBack.Play();
		}
	}

	public void Disappear() {
		anim.Stop();
		particleCutInFront.Stop();
		particleCutInBack.Stop();
		particleLensFlareSideUR.Stop();
		// Clear removes particles that are already alive, so the UR lens flare vanishes at once
		// instead of fading out.
		particleLensFlareSideUR.Clear();
	}

	public void ParticleShootingStarPlay() {
		// Stand cards never play the shooting stars. Only particleShootingStar is null-checked, so
		// shootingStarUnderText and shootingStarUnderTextSub must be assigned whenever it is.
		if(particleShootingStar != null && !isStandAnimation) {
			particleShootingStar.Play();
			shootingStarUnderText.Play();
			shootingStarUnderTextSub.Play();
		}
	}
	public void ParticleShootingStarStop() {
		// Does nothing unless the main shooting star is playing, then stops and clears all three
		// systems together.
		if(particleShootingStar != null && !isStandAnimation && particleShootingStar.isPlaying) {
			particleShootingStar.Stop();
			particleShootingStar.Clear();
			shootingStarUnderText.Stop();
			shootingStarUnderText.Clear();
			shootingStarUnderTextSub.Stop();
			shootingStarUnderTextSub.Clear();
		}

	}

	public void ParticleStandBasePlay() {
		if(particleCardStandBase != null) {
			particleCardStandBase.Play();
		}
	}
	public void ParticleStandBaseStop() {
		if(particleCardStandBase != null) {
			particleCardStandBase.Stop();
			particleCardStandBase.Clear();
		}
	}

	public void ParticleSplashPlay() {
		if(particleSplash != null) {
			particleSplash.Play();
		}
	}
	public void ParticleSplashStop() {
		if(particleSplash != null) {
			particleSplash.Stop();
			particleSplash.Clear();
		}

	}

	public void ParticleLensFlareSidePlay() {
		// Plays only for cards at UR rarity or above, even though the still layout is also used
		// for SSR.
		if(mstCard.rarityId >= (int)DEFINE_APP.CARD.RARITY.UR && particleLensFlareSide != null) {
			particleLensFlareSide.Play();
		}
	}
	public void ParticleLensFlareSideStop() {
		if(particleLensFlareSide != null) {
			particleLensFlareSide.Stop();
			particleLensFlareSide.Clear();
		}

	}

	public void ParticleVoiceTextPlay() {
		if(mstCard.rarityId >= (int)DEFINE_APP.CARD.RARITY.UR && particleVoiceText != null) {
			particleVoiceText.Play();
		}
	}
	public void ParticleVoiceTextStop() {
		if(particleVoiceText != null) {
			particleVoiceText.Stop();
			particleVoiceText.Clear();
		}

	}

	/// <summary>
	/// Returns a new white texture whose alpha is a Gaussian blur of the source alpha; the source
	/// RGB is dropped. It uses GetPixels, so the source must be a CPU-readable texture.
	/// </summary>
	public static Texture2D CreateBlurTexture(Texture2D tex,float sig) {
		int width = tex.width;
		int height = tex.height;
		// The kernel covers 3 sigma on each side. For example, sig = 1.5 gives ceil(4.5) = 5, so
		// kernelSize = 5*2+1 = 11 and kernelHalf = 5.
		int kernelSize = (int)(Mathf.Ceil(sig*3f)*2f+1f);
		int kernelHalf = (kernelSize - 1) / 2;
		float[] kernel = new float[kernelSize];
		float div = 2f*sig*sig;
		float div2 = Mathf.Sqrt(div*Mathf.PI);
		for (int ix = 0; ix < kernelSize; ++ix)
		{
			int dx = ix - kernelHalf;
			int v = dx*dx;
			// Weight exp(-dx²/(2σ²)) / sqrt(2πσ²); the centre tap, dx = 0, gets the largest
			// weight.
			kernel[ix] = Mathf.Exp(-v/div)/div2;
		}
		// Only the alpha channel of mip level 0 is kept, stored row by row, so pixel (x, y) sits
		// at index x + y*width.
		float[] src = tex.GetPixels(0).Select(x => x.a).ToArray();
		float[] dest = new float[src.Length];
		Color[] cols = new Color[src.Length];
		// First pass blurs each column vertically into dest. Taps that fall outside the image are
		// skipped without renormalising, so alpha near the edges comes out lower than in the
		// middle.
		for (int x = 0; x < width; ++x)
		{
			for (int y = 0; y < height; ++y)
			{
				float v = 0f;
				for (int ix = 0; ix < kernelSize; ++ix)
				{
					int Y = y + ix - kernelHalf;
					if (Y < 0 || Y >= height)
					    continue;
					    v+= kernel[ix]*src[x + Y*width];
				}
				dest[x + y*width] = v;
			}
		}
		// Second pass blurs dest horizontally. Because the Gaussian is separable, the two 1D
		// passes give a full 2D blur.
		for (int x = 0; x < width; ++x)
		{
			for (int y = 0; y < height; ++y)
			{
				float v = 0f;
				for (int ix = 0; ix < kernelSize; ++ix)
				{
					int X = x + ix - kernelHalf;
					if (X < 0 || X >= width)
					    continue;
					    v+= kernel[ix]*dest[X + y*width];
				}
				cols[x + y*width] = new Color(1f,1f,1f,v);
			}
		}
		// Texture2D's constructor uses its default format; Apply uploads the pixels set here to
		// the GPU.
		Texture2D image = new Texture2D(width, height);
		image.SetPixels(cols);
		image.Apply();
		return image;
	}

	public void PlaySeCutin(int rarityId)
	{
		// レアリティが一致しない場合は何もしない
		if(rarityId != mstCard.rarityId) return;
		// Rarity 1 and 2 share cutin_1, 3 uses cutin_2, 4 and 5 share cutin_3, and 6 uses cutin_4;
		// any other rarity plays nothing.
		switch (mstCard.rarityId) {
			case 1:
			case 2:
				AppMgrs.audio.PlaySe("se_gacha_cutin_1", null, Cache.CACHE_TYPE.PANEL);
				break;
			case 3:
				AppMgrs.audio.PlaySe("se_gacha_cutin_2", null, Cache.CACHE_TYPE.PANEL);
				break;
			case 4:
				AppMgrs.audio.PlaySe("se_gacha_cutin_3", null, Cache.CACHE_TYPE.PANEL);
				break;
			case 5:
				AppMgrs.audio.PlaySe("se_gacha_cutin_3", null, Cache.CACHE_TYPE.PANEL);
				break;
			case 6:
				AppMgrs.audio.PlaySe("se_gacha_cutin_4", null, Cache.CACHE_TYPE.PANEL);
				break;
		}

	}

	public void PlayVoiceCutin() {
		// unitData is null until Init runs, so this and the shine sounds below do nothing on an
		// uninitialised component.
		if(unitData != null) {
			unitData.PlayVoiceCutin();
		}
	}

	public void PlaySeShine() {
		if(unitData != null) {
			AppMgrs.audio.PlaySe("se_gacha_shine2", null, Cache.CACHE_TYPE.PANEL);
		}
	}

	public void PlaySeShineLong() {
		if(unitData != null) {
			AppMgrs.audio.PlaySe("se_gacha_shine_long", null, Cache.CACHE_TYPE.PANEL);
		}
	}

	/// <summary>
	/// Resumes the still clip that AnimationWaitUR paused. The parameter hides the field of the
	/// same name but is passed that field's value.
	/// </summary>
	IEnumerator WaitAnimationStillCutin(float waitTime){
        yield return new WaitForSeconds(waitTime);
		anim[animClipCutInCardStillShort.name].speed = 1;
    }
}


/// <summary>
/// Name plate for the cut-in: Init picks sprites from the atlas by attribute and rarity, and the
/// play methods animate the plate, its stars and its splash.
/// </summary>
public class GachaCutInCardNameComponent : ContentsBehaviour {

	[SerializeField] private Animation anim;
	[SerializeField] private AnimationClip animClipCutInCardName;
	[SerializeField] private AnimationClip animClipCutInCardNameOut;

	[SerializeField] private SpriteAtlas atlas;
	[SerializeField] private SpriteRenderer sprPlate;
	[SerializeField] private SpriteRenderer sprIcon;
	[SerializeField] private GameImageView imgCharaName;
	[SerializeField] private Transform trIconParent;
	[SerializeField] private Vector3 posTopLeft;
	[SerializeField] private Vector3 posTopRight;
	
	/// <summary>
	/// Index i holds the splash for rarity i+1; entries may be null.
	/// </summary>
	[SerializeField]
	[TooltipAttribute("SplashをRarity毎に指定(0~4)")]
	private ParticleSystem[] particleSplashRarity;
	private ParticleSystem particleSplash;
	[SerializeField] private GameObject[] objStarArray;
	[SerializeField] private SpriteRenderer[] sprStarArray;
	[SerializeField] private Animation[] animStarArray;
	[SerializeField] private AnimationClip animClipStarAppear;
	[SerializeField] private AnimationClip animClipStarDisappear;

	private const float fadeOutTime = 0.3f;

	private const string FORMAT_SPRITE_NAME_ICON = "gacha_anim_phase03_cut_in_icon_{0}_{1}";
	private const string FORMAT_SPRITE_NAME_PLATE = "gacha_anim_phase03_cut_in_plate_{0}_{1}";
	private const string SPRITE_NAME_STAR_RARITY_1_2 = "gacha_anim_phase03_cut_in_rarity_star_1_2";
	private const string SPRITE_NAME_STAR_RARITY_3_4 = "gacha_anim_phase03_cut_in_rarity_star_3_4";
	private const string SPRITE_NAME_STAR_RARITY_5 = "gacha_anim_phase03_cut_in_rarity_star_5";

	private int cardId;
	private MstCardData mstCard;


	public void Init(int cardId, DEFINE_APP.GACHA.CUT_IN_CARD_ICON iconId) {
		// The ITEM icon is drawn with the LIMITBREAK_MAX sprite.
		if(iconId.Equals(DEFINE_APP.GACHA.CUT_IN_CARD_ICON.ITEM)) {
			iconId = DEFINE_APP.GACHA.CUT_IN_CARD_ICON.LIMITBREAK_MAX;
		}
		this.cardId = cardId;
		var mst = Cache.mst.card[this.cardId];
		mstCard = mst;

		// chara name
		imgCharaName.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_NAME_GACHA, mst.charaId, null);

		// sprite
		var rarityId = Mathf.Clamp(mst.rarityId - 3, 1, 3);
		var spriteNamePlate = string.Format(FORMAT_SPRITE_NAME_PLATE, mst.attribute, rarityId);

		sprPlate.sprite = atlas.GetSprite(spriteNamePlate);

		// NONE hides the icon. NEW_CARD puts it at the top left, and every other icon goes at the
		// top right.
		var isDisplayIcon = !iconId.Equals(DEFINE_APP.GACHA.CUT_IN_CARD_ICON.NONE);
		if (isDisplayIcon) {
			var spriteNameIcon = string.Format(FORMAT_SPRITE_NAME_ICON, mst.attribute, (int)iconId);
			sprIcon.sprite = atlas.GetSprite(spriteNameIcon);

			// icon位置
			if(iconId.Equals(DEFINE_APP.GACHA.CUT_IN_CARD_ICON.NEW_CARD)) {
				trIconParent.localPosition = posTopLeft;
			} else {
				trIconParent.localPosition = posTopRight;
			}
		}
		UtilComponent.SetActive(sprIcon.gameObject, isDisplayIcon);

		// rarity
		string spriteNameStar;
		// The star sprite has three tiers: rarity below 3, rarity 3 to 4, and rarity 5 and up.
		if(mst.rarityId < 3){
			spriteNameStar = SPRITE_NAME_STAR_RARITY_1_2;
		} else if(mst.rarityId < 5){
			spriteNameStar = SPRITE_NAME_STAR_RARITY_3_4;
		} else{
			spriteNameStar = SPRITE_NAME_STAR_RARITY_5;
		}
		// Star i is shown when i < rarity, so rarity 4 shows stars 0 to 3. objStarArray and
		// animStarArray are indexed in step with sprStarArray, so they must be at least as long as
		// it. The animated stars start hidden until StarAnimationPlay reveals them.
		for(int i=0; i<sprStarArray.Length; i++) {
			sprStarArray[i].sprite = atlas.GetSprite(spriteNameStar);
			var isDisplayStar = i < mst.rarityId;
			UtilComponent.SetActive(objStarArray[i], isDisplayStar);
			UtilComponent.SetActive(animStarArray[i].gameObject, false);
		}

		// Reset first so that a card with no matching splash entry leaves it null and the splash
		// methods do nothing. Each slot that is not null is shown only when it matches this card's
		// rarity.
		particleSplash = null;
		for(int i=0; i<particleSplashRarity.Length;i++){
			var isDisplay = mstCard.rarityId.Equals(i+1);
			if(particleSplashRarity[i] != null) {
				UtilComponent.SetActive(particleSplashRarity[i].gameObject, isDisplay);
			}
			if(isDisplay){
				particleSplash = particleSplashRarity[i];
			}
		}
	}

	// カットイン時のアニメーション 名前
	public void AnimationStart() {
		anim.Play(animClipCutInCardName.name);
	}

	public void AnimationOut() {
		anim.Play(animClipCutInCardNameOut.name);
	}

	public void StarAnimationPlay(int index) {
		// Ignores indexes past the array and stars the card does not have, which matches the stars
		// Init made visible.
		if(animStarArray.Length <= index) return;
		if(index >= Cache.mst.card[cardId].rarityId) return;
		UtilComponent.SetActive(animStarArray[index].gameObject, true);
		animStarArray[index].Play(animClipStarAppear.name);
	}
	public void StarDisappear() {
		for(int i=0; i<animStarArray.Length; i++) {
			UtilComponent.SetActive(animStarArray[i].gameObject, false);
		}
	}

	// カットイン時のセリフパーティクル
	public void ParticleSplashPlay() {
		if(particleSplash != null) {
			particleSplash.Play();
		}
	}
	// カットイン時のセリフパーティクル
	public void ParticleSplashStop() {
		if(particleSplash != null) {
			// Stop without Clear lets particles that are already alive finish their lifetime,
			// unlike the cut-in component's splash stop.
			particleSplash.Stop();
		}
	}

}
