/*
 * Drives one glass slot of the gacha reveal through the STATUS machine, from the glass shown
 * before the tap to the result card or item. InitPhase02 stores the unit data and picks card or
 * item visuals, and ProbabilityVariationAnimationStart plays the SSR or UR shine clip. InitPhase03
 * then swaps in phase-three glass sprites and wires the glass button to the owning
 * GachaPhase03Component. The tap, skip and result methods play clips on one Animation, and the
 * finish methods report back through OnEndGlassAnimation and OnStartCutinAnimation. The glass
 * effect pattern (STAY, CHANGE_RED, CHANGE_RAINBOW) chooses sprites, flare sets, particles and
 * clips, and most methods read data, so InitPhase02 has to run first.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Lanbeno.Component;


// 物語シーンガチャ演出のガラス
/* アニメーション順
1. Phase02  確定演出専用
    共通
    - flare
    SSR/UR
    - shine

2. Phase03  ガチャ演出共通
    タップ前がアニメーションの始発点
    - image:shadow
    1枚絵の為の中継点がSkipとResult_Appear
    タップ前
    card
        - shine  ガラスのディレイ
        - tap1  カードの表示
        - tap2  カットインからのタップ（この時にSSRでshake）
        - finished
    item
        - drop  ドロップ
            image:light
    skip
    Result
        - animat:item
            - card_eruption
            - item_frame
            - item_image
            - thumbnail_frame
            - thumbnail_image
        - animat:nagaregoma
            - animat:nagaregoma_*
*/
public class GachaGlassComponent : PrefabBehaviour {

    /// <summary>
    /// Alpha-zero white that PrepareResultAnimation applies to the item and card sprites so they
    /// are invisible. AppearDropAnimationFinish puts the item and shadow sprites back to
    /// COLOR_WHITE with alpha 1.
    /// </summary>
    private static Color COLOR_WHITE_CLEANNESS = new Color(255f, 255f, 255f, 0f);
    private static Color COLOR_WHITE = new Color(255f, 255f, 255f, 1f);

    /// <summary>
    /// APPEAR_ITEM and SKIP are pinned to 5 and 7, so 4 and 6 are unused. The later members count
    /// on from 7, which makes PHASE03_FINISH 8 and ALL_FINISH 12.
    /// </summary>
    public enum STATUS {
        PREPARE, // ガチャ演出開始
        PHASE02_PLAYING, // Phase02プレイ中
        PHASE02_FINISH, // Phase02再生完了
        GLASS_TAP, // ガラスを割っている状態
        APPEAR_ITEM = 5, // 中身表示中
        SKIP = 7, // スキップ決定
        PHASE03_FINISH, // ガラス終了した状態
        RESULT_APPEAR, // 結果画面出現演出
        RESULT_APPEAR_FINISH, // 結果画面出現演出終了
        RESULT_LIMITBREAK, // 結果画面のLimitbreak演出
        ALL_FINISH // 終了
    }

    /// <summary>
    /// Other components can read the status, but only this class sets it, and each start or finish
    /// method moves it forward.
    /// </summary>
    public STATUS status { get; private set; }
    /// <summary>
    /// Set only by InitPhase02, and read by nearly every later step to choose between card and item
    /// and among glass patterns.
    /// </summary>
    public GachaAnimationUnitData data { get; private set; }

    [Header( "アニメーション関連" )]
    [SerializeField] Animation anim;
    [SerializeField] AnimationClip animClipPhase02ProbabilityVariationSSR;
    [SerializeField] AnimationClip animClipPhase02ProbabilityVariationUR;

    [SerializeField] AnimationClip animClipPhase03Tap;
    [SerializeField] AnimationClip animClipPhase03TapAuto;
    [SerializeField] AnimationClip animClipPhase03AppearItem;
    [SerializeField] AnimationClip animClipPhase03Skip;
    [SerializeField] AnimationClip animClipPhase03Result;
    [SerializeField] AnimationClip animClipPhase03ResultLimitbreak;

    [Header( "共通" )]
    [SerializeField] ButtonComponent glassButton;
    [SerializeField] ButtonComponent cardButton;
    [Header( "共通-glass" )]
    [SerializeField] GameObject objGlassParent;
    [SerializeField] SpriteRenderer sprGlass;
    [Header( "共通-shine" )]
    [SerializeField] GameObject objShineParent;
    [Header( "共通-light" )]
    [SerializeField] GameObject objLightParent;
    [Header( "共通-drop" )]
    [SerializeField] GameObject objDropParent;
    [SerializeField] GameObject objCardParent;
    [SerializeField] GameObject objItemParent;
    [SerializeField] GameObject objDropShadowParent;
    [SerializeField] GameImageView imgCard;
    [SerializeField] SpriteRenderer sprItem;
    [SerializeField] SpriteRenderer sprUnderWhiteCard;
    [SerializeField] SpriteRenderer sprUnderWhiteItem;
    [SerializeField] SpriteAtlas atlasItem;
    [SerializeField] GachaGlassFlareComponent flareExplosion;

    [Header( "Phase02" )]
    [SerializeField] GachaGlassFlareComponent flarePhase02;
    [SerializeField] Sprite sprGlassPhase02Default;
    [SerializeField] Sprite sprGlassPhase02SSR;
    [SerializeField] Sprite sprGlassPhase02UR;
    [SerializeField] ParticleSystem particlePhase02;

    [Header( "Phase03" )]
    [SerializeField] Sprite sprGlassPhase03Default;
    [SerializeField] Sprite sprGlassPhase03SSR;
    [SerializeField] Sprite sprGlassPhase03UR;
    [SerializeField] SpriteRenderer sprShadow;
    [SerializeField] GameObject objIconParent;
    [SerializeField] ParticleSystem particlePhase03;
    [SerializeField] ParticleSystem particlePhase03UR;

    [Header( "Result" )]
    [SerializeField] SpriteRenderer sprIcon;
    [SerializeField] SpriteAtlasUV atlasIcon;
    [SerializeField] Transform trIconParent;
    [SerializeField] Vector3 posIconResult_card;
    [SerializeField] Vector3 posIconResult_item;
    [SerializeField] Text txtItemCount;
    [SerializeField] GameObject halo;
    [SerializeField] ParticleSystem ParticleHaloCard;
    [SerializeField] ParticleSystem ParticleHaloitem;

    /// <summary>
    /// Set by InitPhase03 and invoked with data.itemId when the result card button is clicked.
    /// </summary>
    System.Action<int> callbackOpenCardDetailModal = null;

    /// <summary>
    /// Set by InitPhase03. The glass button, AppearDropAnimationFinish and GlassTapAnimationFinish
    /// all call into it, so those paths depend on InitPhase03 having run.
    /// </summary>
    GachaPhase03Component phase03Component = null;

    /// <summary>
    /// Every visual group starts hidden. InitPhase02 later turns the glass and the matching card or
    /// item parent on.
    /// </summary>
    public override void Awake() {
        UtilComponent.SetActive( objGlassParent, false );
        UtilComponent.SetActive( objShineParent, false );
        UtilComponent.SetActive( objLightParent, false );
        UtilComponent.SetActive( objDropParent, false );
        UtilComponent.SetActive( objDropShadowParent, false );
        UtilComponent.SetActive( objCardParent, false );
        UtilComponent.SetActive( objItemParent, false );
        UtilComponent.SetActive( flareExplosion, false );
        base.Awake();
    }

    /// <summary>
    /// The glass sorting order is -13 minus the unit index. Unit 0 draws at -13 and unit 3 at -16,
    /// so units with a higher index draw behind those with a lower one.
    /// </summary>
    public void InitPhase02( GachaAnimationUnitData data ) {

        this.data = data;

        // phase確認用
        this.status = STATUS.PREPARE;

        // glass
        sprGlass.sortingOrder = ( -13 - this.data.index );

        // card or item
        if( this.data.IsCard() ) {

            // カード設定
            DEFINE_APP.FILE.IMAGE_TYPE type = ( this.data.gachaAnimationData.isSingleGacha ) ? DEFINE_APP.FILE.IMAGE_TYPE.CARD_L : DEFINE_APP.FILE.IMAGE_TYPE.CARD_S;
            // Single pulls load the large card image and scale it 25 times. Multi pulls load the
            // small image and keep the prefab scale.
            imgCard.LoadCardImage( type, Cache.mst.card[this.data.itemId], 1L );
            if( this.data.gachaAnimationData.isSingleGacha  ) {
                // 単発ガチャの場合はScaleを25倍
                imgCard.transform.SetLocalScale( 25, 25, 1 );
            }
        }
        else if( this.data.IsItem() ) {

            // アイテム設定
            sprItem.sprite = atlasItem.GetSprite( DEFINE_APP.FILE.GetItemAtlasSpriteName( (int)this.data.itemType, this.data.itemId ) );
        }

        // SSRorURフレア
        bool isSSRorUR = !( this.data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.STAY ) );
        // Any pattern other than STAY gets a Phase02 flare: CHANGE_RAINBOW uses the UR set and
        // every other non-STAY pattern uses Other. STAY leaves flarePhase02 as it was.
        if( isSSRorUR ) {
            string flareMaterialType;
            if( this.data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.CHANGE_RAINBOW ) ) {
                flareMaterialType = "UR";
            } else {
                flareMaterialType = "Other";
            }
            flarePhase02.Init( flareMaterialType );
        }

        // オブジェクトActive切り替え
        UtilComponent.SetActive( objGlassParent, true );
        // The card and item parents follow IsCard and IsItem, so at most the one matching this
        // unit's kind is shown.
        UtilComponent.SetActive( objCardParent, this.data.IsCard() );
        UtilComponent.SetActive( objItemParent, this.data.IsItem() );
    }

    /// <summary>
    /// Switches to the phase-three glass, stores the callbacks and sets status to PHASE02_FINISH
    /// whatever the phase-two clip reached. It then arms the glass button, and it must follow
    /// InitPhase02 because it reads data.
    /// </summary>
    public void InitPhase03( GachaPhase03Component phase03Component, System.Action<int> callbackOpenCardDetailModal ) {

        this.phase03Component = phase03Component;

        // Phase03状態のガラス素材に変更
        SetPhase03Glass();

        this.callbackOpenCardDetailModal = callbackOpenCardDetailModal;

        // phase確認用
        this.status = STATUS.PHASE02_FINISH;

        // flareExplosion takes the UR set for rainbow, SSRorSR for red and Other for STAY. A
        // pattern matching none of the three leaves the flare unchanged.
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.CHANGE_RAINBOW ) ) {
            // UR演出
            string materialType = "UR";
            flareExplosion.Init( materialType );
        }
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.CHANGE_RED ) ) {
            // SSR演出
            string materialType = "SSRorSR";
            flareExplosion.Init( materialType );
        }
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.STAY ) ) {
            // その他演出
            string materialType = "Other";
            flareExplosion.Init( materialType );
        }

        UtilComponent.SetActive( objShineParent, false );
        // A click hands this instance to the phase-three component's OnGlassSelected with false as
        // the second argument.
        glassButton.BtnInit(
            () => {
                this.phase03Component.OnGlassSelected( this, false );
            }, ButtonComponent.Trigger.OnClick
        );
    }

    public void InitPhaseResult() {

        // phase03時に演出完了していないまま、終了してきた時の対策
        ActivateCardAfterCutInAnimation();

        // The Result flare set replaces whichever pattern-based set InitPhase03 chose.
        flareExplosion.Init( "Result" );

        // 結果画面呼び出し前に演出再生のみ
        // GachaResultComponentにて行われる結果演出にて制御

        // glass
        UtilComponent.SetActive( objGlassParent, false );
        UtilComponent.SetActive( objShineParent, false );
        UtilComponent.SetActive( objLightParent, false );
        UtilComponent.SetActive( objDropParent, false );
        UtilComponent.SetActive( objDropShadowParent, false );
        // The card icon is shown only for cards, matching what ResultAppearAnimationStart does for
        // cards.
        UtilComponent.SetActive( objCardParent, this.data.IsCard() );
        UtilComponent.SetActive( objIconParent, this.data.IsCard() );
        UtilComponent.SetActive( objItemParent, this.data.IsItem() );
    }

    /// <summary>
    /// The guard means Play is issued only while the system is idle.
    /// </summary>
    public void Phase02ParticlePlay() {
        if( !particlePhase02.isPlaying ) {
            particlePhase02.Play();
        }
    }

    public void Phase02ParticleStop() {
        if( particlePhase02.isPlaying ) {
            particlePhase02.Stop();
        }
    }

    public void Phase03ParticlePlay() {

        // Items get no phase-three particles at all.
        if( !data.IsCard() ) {
            return;
        }

        // Rainbow glass uses the UR particle system, and every other pattern uses the default one.
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.CHANGE_RAINBOW ) ) {
            if( !particlePhase03UR.isPlaying ) {
                particlePhase03UR.Play();
            }
        } else {
            if( !particlePhase03.isPlaying ) {
                particlePhase03.Play();
            }
        }
    }

    /// <summary>
    /// Unlike Phase03ParticlePlay there is no card check, so this stops whichever system matches
    /// the pattern.
    /// </summary>
    public void Phase03ParticleStop() {

        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.CHANGE_RAINBOW ) ) {
            if( particlePhase03UR.isPlaying ) {
                particlePhase03UR.Stop();
            }
        } else {
            if( particlePhase03.isPlaying ) {
                particlePhase03.Stop();
            }
        }
    }

    /// <summary>
    /// Each of the three patterns picks its own phase-two glass sprite. Any other value leaves the
    /// current sprite in place.
    /// </summary>
    public void SetPhase02Glass() {
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.STAY ) ) {
            // ガチャPhase02の素材に変更 (PreviewGachaPhase02素材と同一なので、呼び出し必要なし？)
            sprGlass.sprite = sprGlassPhase02Default;
        }
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.CHANGE_RED ) ) {
            sprGlass.sprite = sprGlassPhase02SSR;
        }
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.CHANGE_RAINBOW ) ) {
            sprGlass.sprite = sprGlassPhase02UR;
        }
    }

    /// <summary>
    /// Called by InitPhase03; maps the patterns the same way as SetPhase02Glass, but to the
    /// phase-three sprites.
    /// </summary>
    void SetPhase03Glass() {
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.STAY ) ) {
            sprGlass.sprite = sprGlassPhase03Default;
        }
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.CHANGE_RED ) ) {
            sprGlass.sprite = sprGlassPhase03SSR;
        }
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.CHANGE_RAINBOW ) ) {
            sprGlass.sprite = sprGlassPhase03UR;
        }
    }

    /// <summary>
    /// For CHANGE_RED and CHANGE_RAINBOW the status stays PHASE02_PLAYING after the clip starts,
    /// and InitPhase03 later sets PHASE02_FINISH. STAY returns at once.
    /// </summary>
    public void ProbabilityVariationAnimationStart() {
        status = STATUS.PHASE02_PLAYING;

        // 確定演出以外は何もしない
        // アニメーション演出を待たずにステータスを変更して終了させる
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.STAY ) ) {
            status = STATUS.PHASE02_FINISH;
            return;
        }

        UtilComponent.SetActive( objShineParent, true );
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.CHANGE_RED ) ) {
            // SSR演出
            anim.Play( animClipPhase02ProbabilityVariationSSR.name );
        }
        if( data.glassStatus.Equals( DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN.CHANGE_RAINBOW ) ) {
            // UR演出
            anim.Play( animClipPhase02ProbabilityVariationUR.name );
        }
    }

    /// <summary>
    /// Cards play the automatic tap clip. Items show the drop objects and finish straight away, so
    /// for an item the status passes through APPEAR_ITEM to PHASE03_FINISH within this one call.
    /// </summary>
    public void GlassTapAnimationStart() {

        // みる処理共通
        UtilComponent.SetActive( objLightParent, true );

        if( data.IsCard() ) {
            status = STATUS.GLASS_TAP;
            anim.Play( animClipPhase03TapAuto.name );
        }
        if( data.IsItem() ) {
            status = STATUS.APPEAR_ITEM;
            UtilComponent.SetActive( objDropParent, true );
            UtilComponent.SetActive( objDropShadowParent, true );

            // アニメーション無しで終了させる
            AppearDropAnimationFinish();
        }
    }

    // Card / Item 共通
    // アニメーションEventから呼ばれる
    public void AppearDropAnimationFinish() {

        status = STATUS.PHASE03_FINISH;

        // Restores full alpha on the shadow and item sprites.
        sprShadow.color = COLOR_WHITE;
        sprItem.color = COLOR_WHITE;

        // Hides the glass and all tap-time effects, leaving the card or item parent visible.
        UtilComponent.SetActive( objLightParent, false );
        UtilComponent.SetActive( objDropParent, false );
        UtilComponent.SetActive( objDropShadowParent, false );
        UtilComponent.SetActive( objGlassParent, false );

        // アイテムのみここで終了扱い
        if( status.Equals( STATUS.APPEAR_ITEM ) ) {
            if( data.IsItem() ) {
                phase03Component.OnEndGlassAnimation();
            }
        } else {
            phase03Component.OnEndGlassAnimation();
        }
    }

    /// <summary>
    /// For cards, the cut-in is started through the phase-three component with this unit's data.
    /// Both cards and items end at PHASE03_FINISH.
    /// </summary>
    public void GlassTapAnimationFinish() {
        if( data.IsCard() ) {
            phase03Component.OnStartCutinAnimation( data );
        }
        status = STATUS.PHASE03_FINISH;
    }

    /// <summary>
    /// Hides only the glass, light and drop groups. InitPhaseResult calls it to tidy up when phase
    /// three ended before the cut-in finished.
    /// </summary>
    public void ActivateCardAfterCutInAnimation() {
        UtilComponent.SetActive( objLightParent, false );
        UtilComponent.SetActive( objDropParent, false );
        UtilComponent.SetActive( objDropShadowParent, false );
        UtilComponent.SetActive( objGlassParent, false );
    }

    public void SkipAnimationStart() {
        status = STATUS.SKIP;
        anim.Play( animClipPhase03Skip.name );
    }

    /// <summary>Resultの素材へ変更する準備を行う</summary>
    public void PrepareResultAnimation() {

        // 影は非表示
        UtilComponent.SetActive( sprShadow.transform, false );

        // Zero alpha on the item sprite and the card image renderer, so neither is visible until
        // its color is set again.
        sprItem.color = COLOR_WHITE_CLEANNESS;
        imgCard.targetSpRenderer.color = COLOR_WHITE_CLEANNESS;
    }

    public void ResultAppearAnimationStart() {

        // The card button is disabled here, and only ResultLimitbreakAnimationFinish enables it
        // again.
        status = STATUS.RESULT_APPEAR;

        UtilComponent.SetActive( objDropParent, true );
        UtilComponent.SetActive( objCardParent, this.data.IsCard() );
        UtilComponent.SetActive( objIconParent, this.data.IsCard() );
        UtilComponent.SetActive( objItemParent, this.data.IsItem() );
        cardButton.enabled = false;

        // Renderer disabledとColor.aは意味合いが異なるので、注意
        // 背景白演出枚数
        sprUnderWhiteItem.enabled = this.data.isOverSSR;
        sprUnderWhiteCard.enabled = this.data.isOverSSR;

        UtilComponent.SetActive( halo, data.isOverUR );

        if( this.data.IsCard() ) {

            // The icon number is the cut-in icon's enum value, except that ITEM maps to 5. For
            // example, ITEM loads the sprite named gacha_anim_phase03_icon_thumbnail_5.
            int res_num = ( int )data.cutInIcon;
            if( data.cutInIcon.Equals( DEFINE_APP.GACHA.CUT_IN_CARD_ICON.ITEM ) ) {
                res_num = 5;
            }

            // iconの位置を変更
            trIconParent.localPosition = posIconResult_card;
            // iconの画像
            UtilComponent.SetSpriteAtlasUV( atlasIcon, "gacha_anim_phase03_icon_thumbnail_" + res_num.ToString() );

            // URへの対策としてトリミングサイズよりも小さくするとなぜかズレるため、調整をここで行う
            //w650 URと設定しているが5以上
            //w580 SRと設定しているが4以下
            if( ( int )data.rarity >= 5 ) {
                halo.transform.localScale = new Vector3( 0.8f, 0.8f, 0.8f );
            }

        }

        // Items reuse the card icon position, then hide the icon parent.
        if( this.data.IsItem() ) {
            // アイテムの場合
            // アイテム表示時に損失が出るため、非表示とする
            trIconParent.localPosition = posIconResult_card;
            UtilComponent.SetActive( objIconParent, false );
        }

        anim.Play( animClipPhase03Result.name );

        // 詳細ボタン用にcardButton.onClickTypeを呼び出し
        cardButton.BtnInit(
            () => {
                callbackOpenCardDetailModal(data.itemId);
            }, ButtonComponent.Trigger.OnClick
        );
    }

    void SetAlphaResultAppear() {}

    /// <summary>
    /// Status only; this does not enable the card button.
    /// </summary>
    public void ResultAppearAnimationFinish() {
        status = STATUS.RESULT_APPEAR_FINISH;
    }

    /// <summary>
    /// Continues only for a card whose cut-in icon is ITEM. Items and every other card go straight
    /// to ALL_FINISH.
    /// </summary>
    public void ResultLimitbreakAnimationStart() {

        if( data.IsItem() || !data.cutInIcon.Equals( DEFINE_APP.GACHA.CUT_IN_CARD_ICON.ITEM ) ) {
            // アイテム 文字子限界突破描画されないアイコンの処理をしない
            status = STATUS.ALL_FINISH;
            return;
        }

        // Shrinks the halo for the item view, overriding the 0.8 scale set for high rarity.
        halo.transform.localScale = new Vector3( 0.66f, 0.66f, 0.66f );

        int res_num = ( int )data.cutInIcon;
        res_num = 6;

        // iconの位置を変更
        trIconParent.localPosition = posIconResult_item;
        // iconの画像
        UtilComponent.SetSpriteAtlasUV( atlasIcon, "gacha_anim_phase03_icon_thumbnail_" + res_num.ToString() );

        // カードからアイテムに変更する
        // gacah_anim_phase02に記載しているアイテムのIdの素材を利用する
        int itemGroupId = Cache.mst.card[data.itemId].convertitemGroupId;
        ItemInfo targetItem = null;
        if( Cache.mst.itemGroup.ContainsKey( itemGroupId ) ) {
            foreach( KeyValuePair<int, ItemInfo> each in Cache.mst.itemGroup[itemGroupId] ) {
                targetItem = each.Value;
                break;
            }
        }
        sprItem.sprite = atlasItem.GetSprite( DEFINE_APP.FILE.GetItemAtlasSpriteName( targetItem.itemType, targetItem.itemId ) );
        // 枚数表示
        // 物語のように1枚限定の場合は、1枚表示、それ以外は、minとmaxの数を表示する。あとはなにもなし
        // アニメーションでの指定時にフォントサイズ変更に対応
        UtilComponent.SetLabel( txtItemCount, ITEM.GetDisplayCount(
            targetItem,
            DEFINE_APP.ITEM_DISPLAY_TYPE.TIMES_QTY,
            false
        ) );

        // ガシャチケットのみ枠表示を行う
        bool isGachaTicket = ( targetItem.itemType == 6 && targetItem.itemCategory == 6 );
        UtilComponent.SetActive( atlasIcon, isGachaTicket );

        // 共通
        status = STATUS.RESULT_LIMITBREAK;
        UtilComponent.SetActive( objCardParent, false );
        UtilComponent.SetActive( objIconParent, true );
        UtilComponent.SetActive( objItemParent, true );
        anim.Play( animClipPhase03ResultLimitbreak.name );
    }

    /// <summary>
    /// Ends the sequence and enables the card button so a tap can open the detail modal.
    /// </summary>
    public void ResultLimitbreakAnimationFinish() {
        status = STATUS.ALL_FINISH;
        cardButton.enabled = true;
    }

    /// <summary>
    /// The coroutine is started by its name as a string, so renaming the method would stop it from
    /// starting.
    /// </summary>
    public void ResultWaitAnimationStart() {
        this.StartCoroutine( "ResultWaitAnimationCoroutine" );
    }

    /// <summary>
    /// Starts endless tweens. The halo turns a full circle every 30 seconds at a linear rate, and
    /// both white under-sprites scale to 104, 104, 100 in 0.6 seconds and back again. The coroutine
    /// ends after one frame while the tweens keep running.
    /// </summary>
    private IEnumerator ResultWaitAnimationCoroutine() {
        halo.transform.DOLocalRotate( new Vector3( 0, 0, -360 ),30, RotateMode.FastBeyond360 ).SetEase( Ease.Linear).SetLoops(-1,LoopType.Restart);;
        sprUnderWhiteItem.transform.DOScale(new Vector3(104,104,100),0.6f).SetEase( Ease.Linear).SetLoops(-1,LoopType.Yoyo);;
        sprUnderWhiteCard.transform.DOScale( new Vector3( 104, 104, 100 ), 0.6f ).SetEase( Ease.Linear ).SetLoops( -1, LoopType.Yoyo );;
        yield return null;
    }

    /// <summary>
    /// Maps an event name to a sound effect. GlassTap and GlassAppearDrop share one sound, and an
    /// unknown name plays nothing.
    /// </summary>
    public void PlaySeType( string type ) {
        switch( type ) {
            case "VariationRed":
                AppMgrs.audio.PlaySe( "se_gacha_glass_1", null, Cache.CACHE_TYPE.PANEL );
                break;
            case "VariationRainbow":
                AppMgrs.audio.PlaySe( "se_gacha_glass_2", null, Cache.CACHE_TYPE.PANEL );
                break;
            case "GlassTap":
            case "GlassAppearDrop":
                AppMgrs.audio.PlaySe( "se_gacha_shine_long", null, Cache.CACHE_TYPE.PANEL );
                break;
            case "GlassResult":
                AppMgrs.audio.PlaySe( "se_result_card", null, Cache.CACHE_TYPE.PANEL );
                break;
        }
    }
}
