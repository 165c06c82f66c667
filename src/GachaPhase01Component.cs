/*
 * Runs the door phase of the gacha reveal. Init skins the background, door, handle and door lights
 * as platinum or normal and turns on extra light objects according to the door effect type.
 * WaitAnimationStart plays the wait clip and arms tap polling, and the first mouse press in Update
 * starts the main clip and the BGM. AnimationFinish then hands control back through the callback
 * given to Init, and all settings come from animationCtrl.gachaAnimationData.
 */
using UnityEngine;

public class GachaPhase01Component : GachaPhaseComponentBase {

    [Header( "アニメーション" )]
    [SerializeField] Animation anim;
    [SerializeField] AnimationClip animClipWait;
    [SerializeField] AnimationClip animClipMain;

    [Header( "背景画像" )]
    [SerializeField] SpriteRenderer sprBackground;
    [SerializeField] Sprite sprBackgroundNormal;
    [SerializeField] Sprite sprBackgroundPlatinum;

    [Header( "ドアから漏れ出す光(UR確定演出用)" )]
    [SerializeField] GameObject objRainbowLight;

    [Header( "ドア画像" )]
    [SerializeField] SpriteRenderer sprDoor;
    [SerializeField] SpriteRenderer sprDoorHighlight;
    [SerializeField] Sprite sprDoorNormal;
    [SerializeField] Sprite sprDoorPlatinum;

    [Header( "ドアハンドル画像" )]
    [SerializeField] SpriteRenderer sprDoorHandle;
    [SerializeField] Sprite sprDoorHandleNormal;
    [SerializeField] Sprite sprDoorHandlePlatinum;

    [Header( "ドア上部から射す光" )]
    [SerializeField] GameObject doorLightCenter;
    [SerializeField] SpriteRenderer sprDoorLightCenter;
    [SerializeField] GameObject doorLightLeft;
    [SerializeField] SpriteRenderer sprDoorLightLeft;
    [SerializeField] GameObject doorLightRight;
    [SerializeField] SpriteRenderer sprDoorLightRight;
    [SerializeField] Sprite sprDoorLightNormal;
    [SerializeField] Sprite sprDoorLightPlatinum;

    [Header( "ドアから溢れる光" )]
    [SerializeField] GameObject doorFlowlight;
    [SerializeField] GameObject doorOverRay;

    // 光演出
    [Header( "パーティクル" )]
    [SerializeField] ParticleSystem particleLightWhite;
    [SerializeField] ParticleSystem particleLightRainbow;

    /// <summary>
    /// Set by WaitAnimationStart and cleared on the first press, so one wait leads to the main clip
    /// only once.
    /// </summary>
    private bool isWaitTap = false;
    private System.Action callbackFinishPhase01 = null;

    // Awake前に実行される
    public void Init( System.Action callbackFinishPhase01 ) {

        AppDebug.LogError( "GachaPhase01Component.Init", "Develop" );
        this.callbackFinishPhase01 = callbackFinishPhase01;

        // 背景設定
        Sprite sprWork =
            ( animationCtrl.gachaAnimationData.isPlatinumOrder ) ?
                sprBackgroundPlatinum : sprBackgroundNormal;
        sprBackground.sprite = sprWork;

        // ドア背景
        if( animationCtrl.gachaAnimationData.doorEffectType.Equals( DEFINE_APP.GACHA.DOOR_EFFECT_TYPE.RAINBOW ) ) {
            // Only RAINBOW turns the highlight on. Other types leave it as the prefab set it.
            sprDoorHighlight.enabled = true;
        }

        // ドア
        sprWork =
            ( animationCtrl.gachaAnimationData.isPlatinumOrder ) ?
                sprDoorPlatinum : sprDoorNormal;
        sprDoor.sprite = sprWork;

        // ドア光
        sprWork =
            ( animationCtrl.gachaAnimationData.isPlatinumOrder ) ?
                sprDoorLightPlatinum : sprDoorLightNormal;
        // All three door lights share one sprite chosen by the platinum flag.
        sprDoorLightCenter.sprite = sprWork;
        sprDoorLightRight.sprite = sprWork;
        sprDoorLightLeft.sprite = sprWork;

        // ドアハンドル
        sprWork =
            ( animationCtrl.gachaAnimationData.isPlatinumOrder ) ?
                sprDoorHandlePlatinum : sprDoorHandleNormal;
        sprDoorHandle.sprite = sprWork;

        // ドアから零れる光の模様演出
        ShowSideLights();
        ShowFlowLights();
    }

    /// <summary>
    /// Does nothing until WaitAnimationStart arms it. GetMouseButtonDown(0) is true only on the
    /// frame the primary button goes down.
    /// </summary>
    void Update() {
        if( !isWaitTap ) {
            return;
        }

        if( Input.GetMouseButtonDown( 0 ) ) {
            isWaitTap = false;
            MainAnimationStart();
        }
    }

    // 待機アニメーション開始
    public void WaitAnimationStart() {
        isWaitTap = true;
        anim.Play( animClipWait.name );
    }

    // サイドの光の演出を表示
    public void ShowSideLights() {

        if( animationCtrl.gachaAnimationData.doorEffectType.Equals( DEFINE_APP.GACHA.DOOR_EFFECT_TYPE.WHITE ) ) {
            return;
        }

        UtilComponent.SetActive( doorLightRight, true );
        UtilComponent.SetActive( doorLightLeft, true );
    }

    // ドアから漏れ出す光の演出を表示
    public void ShowFlowLights() {

        //LL URの時に表示する
        if( animationCtrl.gachaAnimationData.doorEffectType.Equals( DEFINE_APP.GACHA.DOOR_EFFECT_TYPE.RAINBOW ) ) {
            UtilComponent.SetActive( objRainbowLight, true );
            UtilComponent.SetActive( doorFlowlight, true );
            UtilComponent.SetActive( doorOverRay, true );
        }

        //ドアから零れる光
        if( animationCtrl.gachaAnimationData.doorEffectType.Equals( DEFINE_APP.GACHA.DOOR_EFFECT_TYPE.PARTICLE ) ) {
            UtilComponent.SetActive( doorFlowlight, true );
            UtilComponent.SetActive( doorOverRay, true );
        }
    }


    // ドアから漏れ出す光のアニメーション開始
    public void MainAnimationStart() {
        anim.Play( animClipMain.name );
        AppMgrs.audio.PlayBgm( "bgm_making_love", null, Cache.CACHE_TYPE.SCENE );
    }

    /// <summary>
    /// The voice line plays only for the RAINBOW door.
    /// </summary>
    public void VoicePlay() {
        if( animationCtrl.gachaAnimationData.doorEffectType == DEFINE_APP.GACHA.DOOR_EFFECT_TYPE.RAINBOW ) {
            AppMgrs.audio.PlayVoice( "v_sys_02_gacha_effect", null, Cache.CACHE_TYPE.PANEL );
        }
    }

    // Phase01アニメーションエベントから呼ばれる
    public void AnimationFinish() {
        // A null callback is allowed and simply means nothing is notified.
        if( callbackFinishPhase01 != null ) {
            callbackFinishPhase01();
        }
    }

}
