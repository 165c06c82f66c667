/*
 * Plays a one-shot card evolution presentation. Init loads the card's evolved and default
 * illustrations, enables shooting-star particles according to rarity, starts the
 * "AwakingAnimation" state and plays a random "evolved" voice and an awakening sound. The other
 * methods toggle particles, the black overlay or sounds. Init never calls them, so they are driven
 * from outside this class. A tap on the full-screen button ends the presentation: it restores the
 * header, runs the callback given to Init and destroys this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CocktailRoadCardEvolution : PrefabBehaviour
{
    [SerializeField]
    private GameImageView imgCardChara;

    [SerializeField]
    private GameImageView imgCardCharaEvolved;

    [SerializeField]
    private GameImageView imgBg;

    [SerializeField]
    private GameObject objImgBlack;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private ButtonComponent btnTapField;

    [SerializeField]
    private ParticleSystem particleLensFlareSide;

    [SerializeField]
    private ParticleSystem particleSplash;

    [SerializeField]
    private ParticleSystem particleShootingStarOne;

    [SerializeField]
    private ParticleSystem particleShootingStarTwo;

    [SerializeField]
    private ParticleSystem particleShootingStarThree;

    bool isStarOne = false;
    bool isStarTwo = false;
    bool isStarThree = false;

    /// <summary>
    /// Invoked without a null check when the tap field is pressed, so Init must receive a non-null
    /// callback before the user can tap.
    /// </summary>
    Action callBack;


    public UserCardData userCardData { get; private set; }

    public void Init(UserCardData userCardData, Action callBack, int sheetNum,Dictionary<string, List<MstCharaVoiceData>> availableVoice)
    {
        // 名前結び付け
        this.userCardData = userCardData;
        this.callBack = callBack;

        // ボタン初期化
        this.btnTapField.BtnInit(this.OnTapBtnTapField, ButtonComponent.Trigger.OnClick);

        // パーティクル初期化
        particleShootingStarOne.gameObject.SetActive(false);
        particleShootingStarTwo.gameObject.SetActive(false);
        particleShootingStarThree.gameObject.SetActive(false);

        // パーティクル起動
        switch (this.userCardData.mstCardData.rarityId)
        {
            case 3:
                particleShootingStarOne.gameObject.SetActive(true);
                break;
            // Rarity 4 turns on stars one and three but leaves star two off; rarity 5 turns on all
            // three.
            case 4:
                particleShootingStarOne.gameObject.SetActive(true);
                particleShootingStarThree.gameObject.SetActive(true);
                break;
            case 5:
                particleShootingStarOne.gameObject.SetActive(true);
                particleShootingStarTwo.gameObject.SetActive(true);
                particleShootingStarThree.gameObject.SetActive(true);
                break;
        }

        // 覚醒画像
        CardFullDisplayInfo evolvedInfo = new CardFullDisplayInfo(userCardData.mstCardData, DEFINE_APP.CARD.ILLUST_TYPE.EVOLVED);

        if (evolvedInfo.isStand)
        {
            this.imgCardCharaEvolved.LoadImageName(evolvedInfo.imageNameStand);
        }
        else
        {
            this.imgCardCharaEvolved.LoadImageName(evolvedInfo.imageNameBgStill);
        }
        // The evolved illustration is loaded now but kept hidden, so it is ready before anything
        // shows it.
        this.imgCardCharaEvolved.gameObject.SetActive(false);

        // 通常画像
        CardFullDisplayInfo displayInfo = new CardFullDisplayInfo(userCardData.mstCardData, DEFINE_APP.CARD.ILLUST_TYPE.DEFAULT);
        this.imgBg.LoadImageName(displayInfo.imageNameBgStill);

        // Without a stand illustration the character image is not loaded here and keeps whatever
        // sprite it already had.
        if (displayInfo.isStand)
        {
            this.imgCardChara.LoadImageName(displayInfo.imageNameStand);
        }

        animator.Play("AwakingAnimation");

        // No voice is played when the random pick returns null, for example when no voice is
        // available for the "evolved" key.
        MstCharaVoiceData mstVoiceData = AppMgrs.voice.Random(availableVoice, "evolved", null);
        if (mstVoiceData != null)
        {
            AppMgrs.audio.PlayVoice(mstVoiceData.cueName, null, Cache.CACHE_TYPE.PANEL);
        }

        AppMgrs.audio.PlaySe("se_awakening", null, Cache.CACHE_TYPE.PANEL);
    }

    private void OnTapBtnTapField()
    {
        AppMgrs.scene.headerCtrl.SetHeaderActive(true, null);
        callBack();
        // The callback runs before the destroy, so it still sees this object.
        Destroy(this.gameObject);
    }

    private void SetBlackBgImage()
    {
        // Rarity below 3 shows the black overlay and anything else hides it: rarity 2 shows it,
        // rarity 3 hides it.
        if (userCardData.mstCardData.rarityId < 3)
        {
            objImgBlack.SetActive(true);
        }
        else
        {
            objImgBlack.SetActive(false);
        }
    }

    private void RemoveBlackImage()
    {
        objImgBlack.SetActive(false);
    }

    public void ParticleShootingStarPlay()
    {
        particleShootingStarOne.Play();
        particleShootingStarTwo.Play();
        particleShootingStarThree.Play();
    }

    public void ParticleShootingStarStop()
    {
        particleShootingStarOne.Stop();
        // Clear after Stop also removes particles already emitted, so the stars vanish at once
        // instead of fading out.
        particleShootingStarOne.Clear();
        particleShootingStarTwo.Stop();
        particleShootingStarTwo.Clear();
        particleShootingStarThree.Stop();
        particleShootingStarThree.Clear();
    }

    public void PlaySeShine()
    {
        AppMgrs.audio.PlaySe("se_gacha_shine2", null, Cache.CACHE_TYPE.PANEL);
    }

    public void PlaySeSplash()
    {
        AppMgrs.audio.PlaySe("se_gacha_cutin_3", null, Cache.CACHE_TYPE.PANEL);
    }

    public void PlaySeEvolution()
    {
        AppMgrs.audio.PlaySe("se_awakening", null, Cache.CACHE_TYPE.PANEL);
    }

}
