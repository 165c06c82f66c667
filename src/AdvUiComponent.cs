/*
 * Applies scene-data commands to the adventure display: actor sprites by position, the current
 * message, the background, and a full-screen image with slide, fade, scale and flash effects.
 * UpdateInfomanager must be called first, since the other methods read the shared AdvInfoManeger
 * for the current scene, the actor-by-position dictionary and the latest message. isActorSetting
 * and isMessageSetting, combined in isUiSetting, report whether an actor or message update is
 * still in progress, and the actor flag is cleared by the view's completion callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using Lanbeno;
public class AdvUiComponent : ContentsBehaviour
{
    public Transform trMessageParent;
    [SerializeField]
    Transform trActorCharaParent;
    public GameImageView bgImageView;

    [SerializeField]
    public AdvCommand commnd;

    public Graphic fullGraphicOverBackground;
    public Graphic fullGraphicOverActor;
    public Graphic fullGraphicOverAll;

    public AdvMessageDataView latestMessage;
    public GameObject bgObject;
    [SerializeField]
    GameObject objContinued;
    [SerializeField]
    Text lblEndEffect;
    [SerializeField]
    GameObject objEndEffect;

    AdvInfoManeger advInfoMgr;
    AdvMenuButtonComponent advMenuBtn;

    public bool isUiSetting
    {
        get
        {
            if (isActorSetting) { return true; }
            if (isMessageSetting) { return true; }
            return false;
        }
    }
    public bool isActorSetting { get; set; }
    public bool isMessageSetting { get; set; }

    /****** オブジェクトを表示された時に呼ばれる ******************************/
    public void UpdateInfomanager(AdvInfoManeger advInfoMgr, AdvMenuButtonComponent advMenuBtn)
    {
        this.advInfoMgr = advInfoMgr;
        this.advMenuBtn = advMenuBtn;
        UtilComponent.SetActive(objEndEffect, false);
    }
    /// <summary>
    /// キャラクター画像を設定する
    /// </summary>
    /// <param name="mScene">シーンデータ</param>
    public void SetActorChara(MstEpisodeSceneData mScene)
    {
        if (mScene == null) { return; }
        SetActorChara(mScene, mScene.positionType);
    }
    public void SetActorChara(MstEpisodeSceneData mScene, int positionType)
    {
        if (mScene == null) { return; }
        // Resets the speaker and the in-progress flag first, so an early return leaves no stale
        // state.
        advInfoMgr.latestActorChara = null;
        isActorSetting = false;

        // 移動参照位置
        float duration = 0.5f;
        // For a move command the actor is looked up at the scene's fromPos, and the duration comes
        // from the scene speed, with 0.5 s passed in as the default.
        if (advInfoMgr.currentMstScene.commandName == "move")
        {
            positionType = advInfoMgr.currentMstScene.fromPos;
            duration = advInfoMgr.currentMstScene.GetSpeed(duration);
        }

        // キャラが無かったら
        var isActor = mScene.charaActorId > 0 &&
            mScene.charaActorPoseId > 0 &&
          mScene.faceType > 0
        ;
        // An actor needs actor, pose and face ids all above 0; otherwise nothing is placed and
        // isActorSetting stays false.
        if (!isActor) { return; }

        isActorSetting = true;

        var view = advInfoMgr.GetActorChara(positionType);
        if (view != null)
        {
            // 同じ位置にすでにいる場合
            view.UpdateActorChara(mScene, () =>
            {
                isActorSetting = false;
            });
            // Removed here and re-added below, so the dictionary holds exactly one view per
            // position.
            advInfoMgr.actorCharaDic.Remove(positionType);
        }
        else
        {
            view = PrefabBehaviour.Load<AdvActorCharaDataView>("Prefabs/Parts/Story/AdvActorCharaDataView", trActorCharaParent, true); ;
            view.Init(mScene, commnd, advMenuBtn, () =>
            {
                isActorSetting = false;
            }, duration);
            // Only x depends on the position type; z is fixed at 1.
            view.transform.localPosition = new Vector3(view.CharaPosition(positionType), 0.0f, 1);
            if (advInfoMgr.actorCharaDic.ContainsKey(positionType))
            {
                advInfoMgr.actorCharaDic.Remove(positionType);
            }
            view.ViewWillAppear();
        }
        // Add would throw on a duplicate key, which is why both branches remove positionType
        // first.
        advInfoMgr.actorCharaDic.Add(positionType, view);
    }

    /// <summary>
    /// シーンデータを元に キャラクターの表情を変える
    /// </summary>
    /// <param name="mScene"></param>
    public void ActorFaceAinmCheck(MstEpisodeSceneData mScene, bool isForce = false)
    {
        // パラレル命令中は処理を行わない
        if (!isForce && advInfoMgr.currentMstScene.commandName == "multiple_display") { return; }

        // メッセージがない場合は空
        var isMessage = !string.IsNullOrEmpty(mScene.message) && advInfoMgr.actorCharaDic.ContainsKey(mScene.positionType);
        // キャラ毎にセリフOFFにする
        foreach (var actor in advInfoMgr.actorCharaDic)
        {
            if (actor.Value == null) { continue; }
            // isOn marks the speaker: the actor at the scene's positionType, and only when the
            // scene has a message.
            var isOn = actor.Key == mScene.positionType && !string.IsNullOrEmpty(mScene.message);
            bool isOther = (int)mScene.plateType != (int)ADVENTURE_DEFINE.PLATE_TYPE.NONE;
            // When plateType is not NONE, the speaker is marked talking, and so is every actor if
            // there is no message at an occupied position; for example, a message at position 2
            // gives actor 1 UpdateTalking(false) and actor 2 true.
            if (isOther)
            {
                // アイキャッチ表示以外はパラレル命令以外の時は
                bool isOtherTalking = !isOn && isMessage;
                actor.Value.UpdateTalking(!isOtherTalking);
            }

            if (isOn)
            {
                advInfoMgr.latestActorChara = actor.Value;
                // Moving the speaker to the last sibling puts it after the other actor views,
                // which in a Unity UI hierarchy draws it on top.
                actor.Value.transform.SetAsLastSibling();
                // Textアニメーション中は口パクしっぱなし
                if (AppMgrs.audio.sourceVoice.isPlaying || advInfoMgr.isTypeWrite)
                    actor.Value.mouthAnimation.Play();
                else
                    actor.Value.mouthAnimation.Pause();
            }
            else
            {
                // Every non-speaker has its mouth animation paused.
                actor.Value.mouthAnimation.Pause();
            }
        }
    }

    /// <summary>
    /// メッセージをセットする
    /// </summary>
    /// <param name="mScene"></param>
    public void SetMessage(MstEpisodeSceneData mScene)
    {
        isMessageSetting = true;

        // The serialized message view is copied into the manager on first use, and later calls
        // reuse whatever the manager holds.
        if (advInfoMgr.latestMessage == null)
        {
            advInfoMgr.latestMessage = latestMessage;
        }
        advInfoMgr.latestMessage.Init(mScene, advMenuBtn.isSkip, false);
        advInfoMgr.latestMessage.ViewWillAppear();

        // 全画面表示であれば
        if (advMenuBtn.menuFncFlg[ADVENTURE_DEFINE.OPTION_STATE.FULL])
        {

        }
        // The flag is set and cleared within this one synchronous call.
        isMessageSetting = false;
    }

    /// <summary>
    /// 背景を変更
    /// </summary>
    /// <param name="mScene"></param>
    public void SetBackground(MstEpisodeSceneData mScene)
    {
        // An empty image name leaves the current background unchanged.
        if (!string.IsNullOrEmpty(mScene.imageName))
        {
            SetBackground(mScene.imageName);
        }
    }
    public void SetBackground(string imageName)
    {
        if (!string.IsNullOrEmpty(imageName))
        {
            bgImageView.LoadImageName(imageName);
        }
    }

    /// <summary>
    /// 全体停止エフェクト
    /// </summary>
    /// <param name="msg"></param>
    public void AnimEndEffect(string msg = null)
    {
        // The effect object stays visible until UpdateInfomanager hides it again.
        UtilComponent.SetLabel(lblEndEffect, msg);
        UtilComponent.SetActive(objEndEffect, true);
    }

    [SerializeField]
    Transform objScreenImage;
    [SerializeField]
    GameImageView imgScreenImage;
    [SerializeField]
    RawImage imgScreenImageFlash;

    /// <summary>
    /// 画面に画像を表示する
    /// </summary>
    /// <param name="mstScene"></param>
    public void ScreenImageStart(MstEpisodeSceneData mstScene, System.Action cb = null)
    {
        // With no image view the callback is not invoked.
        if (imgScreenImage == null) { return; }
        imgScreenImage.LoadImageName(mstScene.imageName, (result) =>
        {
            // A failed load still runs the callback, so the caller carries on without the image.
            if (!result) { if (cb != null) cb(); return; }
            UtilComponent.SetActive(objScreenImage, true);
            ScreenImageAnim(mstScene, cb, true);
        });
    }

    /// <summary>
    /// 画像無効化
    /// </summary>
    /// <param name="mstScene"></param>
    public void ScreenImageEnd(MstEpisodeSceneData mstScene, System.Action cb = null)
    {
        if (imgScreenImage == null) { return; }
        ScreenImageAnim(mstScene, cb, false);
    }

    /// <summary>
    /// アニメーション設定
    /// </summary>
    /// <param name="mstScene"></param>
    /// <param name="cb"></param>
    /// <param name="isShow"></param>
    void ScreenImageAnim(MstEpisodeSceneData mstScene, System.Action cb, bool isShow)
    {
        var scale = mstScene.GetParamFloat("scale", 1f);

        var flashSpeed = mstScene.GetParamFloat("flash_speed", 0.1f);
        var speed = mstScene.GetSpeed(1);
        var modes = mstScene.GetParamString("mode", "slide_left");
        // The mode parameter is an '&'-joined list, such as 'slide_left&fade&flash'; the default
        // is a plain left slide.
        var slideType = modes.Split('&');

        Vector3 showPosition = Vector3.zero, hidePosition = Vector3.zero, position = Vector3.zero;
        Vector3 showScale = Vector3.one * scale, hideScale = Vector3.one * scale, scaleV = Vector3.one * scale;
        float showAlpha = 1f, hideAlpha = 1f, alpha = 1f;

        // フラグ
        bool isSlide = false, isFade = false, isScale = false;
        // 通常の秒数分計算
        Ease ease = Ease.InOutSine;

        // 表示フラグ
        isSlide = true;
        // Only the first matching slide direction is used. Showing with slide_left on a 1080-wide
        // screen starts the image at x=+1080 and moves it to 0, while hiding moves it to x=-1080.
        if (System.Array.IndexOf(slideType, "slide_left") >= 0)
            position = ((isShow) ? Vector3.right : Vector3.left) * AppMgrs.screen.manualSize.x;
        else if (System.Array.IndexOf(slideType, "slide_right") >= 0)
            position = ((isShow) ? Vector3.left : Vector3.right) * AppMgrs.screen.manualSize.x;
        else if (System.Array.IndexOf(slideType, "slide_up") >= 0)
            position = ((isShow) ? Vector3.down : Vector3.up) * AppMgrs.screen.manualSize.y;
        else if (System.Array.IndexOf(slideType, "slide_down") >= 0)
            position = ((isShow) ? Vector3.up : Vector3.down) * AppMgrs.screen.manualSize.y;
        else
            isSlide = false;

        if (System.Array.IndexOf(slideType, "fade") >= 0)
        {
            isFade = true;
            alpha = 0f;
        }

        // Tokens must match exactly, so 'scale_bounce' alone does not enable scaling; it only
        // changes the ease used when 'scale' is also given.
        if (System.Array.IndexOf(slideType, "scale") >= 0)
        {
            isScale = true;
            scaleV = Vector3.zero;
        }

        if (System.Array.IndexOf(slideType, "scale_bounce") >= 0)
        {
            ease = isShow ? Ease.OutBack : Ease.InBack;
        }
        // A scale_ease parameter, read as an Ease enum value, overrides the computed ease, and it
        // applies only to the scale tween.
        Ease scaleEase = (Ease)mstScene.GetParamInt("scale_ease", (int)ease);

        // 状態表示
        if (isShow)
        {
            // The hide* values are the tween targets: showing starts at the offset values and
            // animates to the defaults (position 0, the set scale, alpha 1), while hiding starts
            // from the current state and animates to the offset values.
            showPosition = position;
            showScale = scaleV;
            showAlpha = alpha;
        }
        else
        {
            hidePosition = position;
            hideScale = scaleV;
            hideAlpha = alpha;
        }

        // 非表示の場合は 指定サイズ拡大状態から移動アニメーション
        // 表示の場合は 固定サイズからの移動
        if (isShow)
        {
            // 表示移動の場合は
            imgScreenImage.transform.localScale = showScale;
            objScreenImage.localPosition = showPosition;
            UtilComponent.SetGraphicAlpha(imgScreenImage.targetTexture, showAlpha);
        }

        Sequence sequence = DOTween.Sequence();
        // The slide, scale and fade tweens all start at time 0 and run in parallel for speed
        // seconds.
        if (isSlide)
            sequence.Insert(0, objScreenImage.DOLocalMove(hidePosition, speed));
        if (isScale)
            sequence.Insert(0, imgScreenImage.transform.DOScale(hideScale, speed).SetEase(scaleEase));
        if (isFade)
            sequence.Insert(0, DoTweenExtend.DoAlpha(imgScreenImage.targetTexture, hideAlpha, speed));

        // 開始時 && フラッシュ実施
        if (isShow && System.Array.IndexOf(slideType, "flash") >= 0)
        {
            UtilComponent.SetActive(imgScreenImageFlash.gameObject, true);
            imgScreenImageFlash.GetComponent<RectTransform>().sizeDelta = imgScreenImage.GetComponent<RectTransform>().sizeDelta;
            UtilComponent.SetGraphicAlpha(imgScreenImageFlash, 0f);
            // Appended after the parallel tweens, so the flash runs once they end: 0 to 1 and back
            // to 0, each over flash_speed, for 0.2 s in total by default.
            sequence.Append(DoTweenExtend.DoAlpha(imgScreenImageFlash, 1f, flashSpeed));
            sequence.Append(DoTweenExtend.DoAlpha(imgScreenImageFlash, 0f, flashSpeed));
        }
        else
        {
            UtilComponent.SetActive(imgScreenImageFlash.gameObject, false);
        }

        sequence.OnComplete(() =>
        {
            // On completion the flash is hidden, and the image stays visible only when showing.
            UtilComponent.SetActive(imgScreenImageFlash.gameObject, false);
            UtilComponent.SetActive(objScreenImage, isShow);
            if (cb != null) cb();
        });
    }
}
