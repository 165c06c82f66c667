/*
 * Runs the on-screen tutorial overlay as a lazily loaded singleton placed under the modal
 * manager's transform. For each tutorial action record, InitNextAction sets up the narrator or
 * thumbnail explanation, the dimming curtain and an optional tap-to-continue prompt, then runs the
 * action's command. Some commands finish here and call NextAction on the tutorial manager. Others
 * hand off to scene navigation, and any command not handled here goes to the top modal controller
 * or the current page panel. Highlighting reparents a target under parentMaskObject one callback
 * later, records its old layer in maskObjectLayers, and can add a bouncing arrow.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class TutorialViewer : PrefabBehaviour
{
    /// <summary>
    /// Backing field for instance. OnDestroy clears it, so the next read of instance loads a fresh
    /// prefab.
    /// </summary>
    private static TutorialViewer _instance;
    public enum ARROW_DIRECTION
    {
        UP,
        RIGHT,
        DOWN,
        LEFT,
    }

    /// <summary>
    /// Z rotation in degrees applied to imgArrow for each direction. RIGHT is 0, so the unrotated
    /// image is the right-pointing arrow, and the other directions are quarter turns
    /// counterclockwise from it.
    /// </summary>
    private Dictionary<ARROW_DIRECTION, float> directionRotation = new Dictionary<ARROW_DIRECTION, float>()
	{
		{ ARROW_DIRECTION.UP, 90f },
		{ ARROW_DIRECTION.RIGHT, 0 },
		{ ARROW_DIRECTION.DOWN, 270f },
		{ ARROW_DIRECTION.LEFT, 180f },
	};

    /// <summary>
    /// Turns the lowercase arrow_type string from action data into a direction. In the AppData
    /// overload of MoveMaskObject, a string missing from this map leaves the direction at UP.
    /// </summary>
    private Dictionary<string, ARROW_DIRECTION> arrowDirection = new Dictionary<string, ARROW_DIRECTION>()
    {
        {"up", ARROW_DIRECTION.UP},
        {"right", ARROW_DIRECTION.RIGHT},
        {"down", ARROW_DIRECTION.DOWN},
        {"left", ARROW_DIRECTION.LEFT},
    };

    [SerializeField]
    private Camera viewCamera;
    [SerializeField]
    private Image curtain;
    /// <summary>
    /// The "depth" command puts viewCamera one above this value (81) or one below it (79).
    /// </summary>
    private const int MODAL_DEPTH = 80;

    /// <summary>
    /// Hidden template that CreateArrow clones. The instance getter and InitNextAction deactivate
    /// it, and only the clones are shown.
    /// </summary>
    [SerializeField] Transform objArrow;                              //矢印
    [SerializeField] Image imgArrow;                              // 矢印の色変更用
    /// <summary>
    /// Added to every arrow offset in CreateArrow, whatever the direction.
    /// </summary>
    private const float ARROW_MARGIN = 10f;

    /// <summary>
    /// Container for highlighted targets. ReturnMaskAll destroys every child under it.
    /// </summary>
    [SerializeField] private Transform parentMaskObject;                 //selfObject

    [Header("Explain")]
    [SerializeField]
    private GameObject objExplain;                              //説明
    [SerializeField]
    private Text txtExplain;
    [SerializeField]
    private GameImageView imageViewExplainChara;                //画像
    [SerializeField]
    private ButtonComponent btnExplain;

    [SerializeField]
    private GameImageView imageViewExlpainThumbnailChara;
    [SerializeField]
    private Text txtExplainByThumbnailChara;

    [SerializeField]
    private GameObject objSilhouetteCharaExplain;
    [SerializeField]
    private GameObject wrapSilhouetteCharaExplainText;

    [SerializeField]
    private GameObject objThumbnailCharaExplain;
    [SerializeField]
    private GameObject wrapThumbnailCharaExplainText;
    [SerializeField]
    private Transform transformThumbnailCharaExplainUp;
    [SerializeField]
    private Transform transformThumbnailCharaExplainMiddle;
    [SerializeField]
    private Transform transformThumbnailCharaExplainDown;


    /// <summary>
    /// Curtain alpha for any bgType other than NONE or CLEAR.
    /// </summary>
    private readonly float CURTAIN_MAX_ALPHA = 0.5f;

    /// <summary>
    /// Maps each highlighted target to the layer it had before MoveMaskObject moved it. It also
    /// stops the same target from being highlighted twice, and ReturnMaskObject reads it to restore
    /// the layer.
    /// </summary>
    private Dictionary<Transform, int> maskObjectLayers = new Dictionary<Transform, int>();

    [SerializeField]
    private Graphic[] fadeTargets;

    /// <summary>
    /// Set at the start of InitNextAction. OnExplain and SkipStep read it afterwards, so SkipStep
    /// needs an action to have been set first.
    /// </summary>
    private MstFrontTutorialActionData currentTutorialAction;

    [SerializeField]
    private DoTweenElementAlpha tweenExplain;
    [SerializeField]
    private DoTweenElementAlpha tweenBg;


    /// <summary>
    /// On first access this loads the prefab under the modal manager's transform and hides the
    /// curtain, the explanation panel and the arrow template, so a new viewer starts blank.
    /// </summary>
    public static TutorialViewer instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Load<TutorialViewer>("Prefabs/Parts/Tutorial/TutorialViewer", AppMgrs.scene.modalMgr.transform);
                UtilComponent.SetActive(_instance.curtain, false);
                _instance.objExplain.SetActive(false);
                UtilComponent.SetActive(_instance.objArrow, false);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Only destroys the GameObject. _instance is cleared by OnDestroy, not here.
    /// </summary>
    public static void DestoryInstance()
    {
        if (_instance == null)
            return;
        UtilComponent.DestroyObj(_instance.gameObject);
        return;
    }

    public override void Awake()
    {
        base.Awake();
    }


    // ====================================================
    // 次のアクション
    // ====================================================


    // --------------------------------------------------------
    // 次のアクションを初めて呼ぶ部分
    // --------------------------------------------------------
    public void InitNextAction(MstFrontTutorialActionData tutorialAction)
    {
        // Stored first because the tap handler and the callbacks set up below read it later.
        currentTutorialAction = tutorialAction;

        objThumbnailCharaExplain.SetActive(true);

        bool isHana = false;
        bool isCharaExplain = false;
        bool isTapScreen = false;
        // The charaType codes are: 1 is a tap prompt with no character, 0 shows no explanation, 10
        // shows a character image in the silhouette panel, and 21, 22 and 23 show an icon at the
        // up, middle or down anchor. Any other value behaves like 0.
        switch (currentTutorialAction.charaType)
        {
            case 1:
                isTapScreen = true;
                break;
            case 0:
                isHana = false;
                break;
            case 10:
                isHana = true;

                imageViewExplainChara.LoadImage(
                    DEFINE_APP.FILE.IMAGE_TYPE.STORY_ACTOR_CHARACTER,
                    tutorialAction.charaActorId,
                    tutorialAction.charaActorPoseId);
                break;
            case 21:
                // Reparenting and then zeroing localPosition snaps the icon exactly onto the
                // chosen anchor. Cases 22 and 23 repeat this with their own anchors.
                objThumbnailCharaExplain.transform.parent = transformThumbnailCharaExplainUp;
                objThumbnailCharaExplain.transform.localPosition = Vector3.zero;

                isCharaExplain = true;
                imageViewExlpainThumbnailChara.LoadImage(
                    DEFINE_APP.FILE.IMAGE_TYPE.CHARA_ADV_ICON,
                    tutorialAction.charaId);
                break;
            case 22:
                objThumbnailCharaExplain.transform.parent = transformThumbnailCharaExplainMiddle;
                objThumbnailCharaExplain.transform.localPosition = Vector3.zero;
                isCharaExplain = true;
                imageViewExlpainThumbnailChara.LoadImage(
                    DEFINE_APP.FILE.IMAGE_TYPE.CHARA_ADV_ICON,
                    tutorialAction.charaId);
                break;
            case 23:
                objThumbnailCharaExplain.transform.parent = transformThumbnailCharaExplainDown;
                objThumbnailCharaExplain.transform.localPosition = Vector3.zero;
                isCharaExplain = true;
                imageViewExlpainThumbnailChara.LoadImage(
                    DEFINE_APP.FILE.IMAGE_TYPE.CHARA_ADV_ICON,
                    tutorialAction.charaId);
                break;
            default:
                break;
        }

        if (!string.IsNullOrEmpty(tutorialAction.voiceName))
        {
            AppMgrs.audio.PlayVoice(tutorialAction.voiceName);
        }

        objSilhouetteCharaExplain.SetActive(isHana);
        // The text bubble shows only when there is a character and detail is not empty. The label
        // itself is set either way.
        wrapSilhouetteCharaExplainText.SetActive(isHana && !string.IsNullOrEmpty(currentTutorialAction.detail));
        UtilComponent.SetLabel(txtExplain, currentTutorialAction.detail);

        objThumbnailCharaExplain.SetActive(isCharaExplain);
        wrapThumbnailCharaExplainText.SetActive(isCharaExplain && !string.IsNullOrEmpty(currentTutorialAction.detail));
        UtilComponent.SetLabel(txtExplainByThumbnailChara, currentTutorialAction.detail);

        // The panel shows for any of the three modes. A tap wait is needed for charaType 1, or
        // when a character has detail text. For example, charaType 21 with empty detail gives
        // isExplain true and isTapScreen false, so nothing waits for a tap and the command must
        // move the tutorial on.
        bool isExplain = isTapScreen || isHana || isCharaExplain;
        isTapScreen = isTapScreen || (isHana || isCharaExplain) && !string.IsNullOrEmpty(currentTutorialAction.detail);

        objExplain.SetActive(isExplain);
        // Resets the prompt and button, and stops any earlier 1.5 s timer so that a timer from the
        // previous action cannot enable the button for this one.
        objTapScreen.SetActive(false);
        btnExplain.SetEnabled(false);
        if (waitTapScreenCoroutine != null)
            StopCoroutine(waitTapScreenCoroutine);
        waitTapScreenCoroutine = null;
        if (isTapScreen)
            waitTapScreenCoroutine = StartCoroutine(WaitTapScreen());
        // After the alpha tween finishes, objExplain's active state is set again, but only when no
        // tap wait is running.
        tweenExplain.SetActive(isExplain, () => {
            if (!isTapScreen) objExplain.SetActive(isExplain);
        });

        // Tapping the explanation calls OnExplain, which advances the tutorial. The button stays
        // disabled until WaitTapScreen enables it.
        btnExplain.BtnInit(new BtnOption(() => OnExplain()));

        bool isCurtain = !(currentTutorialAction.bgType == MstFrontTutorialActionData.BG_TYPE.NONE);
        curtain.gameObject.SetActive(isCurtain);
        if (currentTutorialAction.bgType != MstFrontTutorialActionData.BG_TYPE.NONE)
        {
            // CLEAR keeps the curtain object active but with alpha 0. Any other non-NONE type uses
            // CURTAIN_MAX_ALPHA.
            float alpha = currentTutorialAction.bgType.Equals(MstFrontTutorialActionData.BG_TYPE.CLEAR) ? 0f : CURTAIN_MAX_ALPHA;
            var color = curtain.color;
            color.a = alpha;
            UtilComponent.SetGraphicColor(curtain, color);
        }

        UtilComponent.SetActive(objArrow, false);

        // Restarts the timer keyed by this class's full name for each action.
        TimeMeasurement.instance.Reset(GetType().FullName);

        // With no command, the action moves on only through the tap prompt or through code outside
        // this method.
        if (string.IsNullOrEmpty(currentTutorialAction.command))
        {
            return;
        }
        // Logs the step, action id, command and raw parameters under the "Tutorial" tag.
        AppDebug.LogError(string.Format("{0}:{1}:{2}:{3}", Cache.user.param.tutorialStep, currentTutorialAction.id, currentTutorialAction.command, currentTutorialAction.parameterStr), "Tutorial");

        switch (currentTutorialAction.command)
        {
            // A "modal" type puts viewCamera at depth 81, above MODAL_DEPTH. Any other value gives
            // 79. The tutorial then advances at once.
            case "depth":
                string depthType = (string)currentTutorialAction.parameter["type"];
                if (depthType == "modal")
                {
                    viewCamera.depth = MODAL_DEPTH + 1;
                }
                else
                {
                    viewCamera.depth = MODAL_DEPTH - 1;
                }
                AppMgrs.tutorial.NextAction();
                return;
            // Wait advances the tutorial after t seconds. The value is cast straight to float.
            case "wait":
                float t = (float)currentTutorialAction.parameter["t"];
                StartCoroutine(Wait(t));
                return;
            // Shows the explain modal for front_explain_id. The modal's callback advances the
            // tutorial, through TutorialManager.instance rather than AppMgrs.tutorial.
            case "explain":
                int explainId = (int)currentTutorialAction.parameter["front_explain_id"];
                ModalDisplayOption option = new ExplainModalDisplayOption(explainId, () => {
                    TutorialManager.instance.NextAction();
                });
                AppMgrs.scene.ShowModal(option);
                return;
            // The two curtain fades run tweenBg and advance only when the tween's callback fires.
            case "fade_out_curtain":
                tweenBg.SetActive(false, () =>
                {
                    AppMgrs.tutorial.NextAction();
                });
                return;
            case "fade_in_curtain":
                tweenBg.SetActive(true, () => {
                    AppMgrs.tutorial.NextAction();
                });
                return;
            case "page_transition_next_step":
                AppMgrs.tutorial.NextPage();
                return;
            // Parses the page JSON and navigates to it. NextAction is not called here.
            case "page_transition":
                string pageJson = (string)tutorialAction.parameter["page"];
                AppMgrs.scene.Next(MiniJsonData.Deserialize(pageJson));
                return;
            // Only the four footer targets are handled here. Any other target breaks out to the
            // modal or page dispatch below.
            case "mask":
                switch ((string)tutorialAction.parameter["target"])
                {
                    case "footer_order":
                        AppMgrs.scene.footerCtrl.SetTutorialFotter(DEFINE_APP.PAGE_ID.GACHA);
                        return;
                    case "footer_deck":
                        AppMgrs.scene.footerCtrl.SetTutorialFotter(DEFINE_APP.PAGE_ID.CARD);
                        return;
                    case "footer_home":
                        AppMgrs.scene.footerCtrl.SetTutorialFotter(DEFINE_APP.PAGE_ID.HOME);
                        return;
                    case "footer_room":
                        AppMgrs.scene.footerCtrl.SetTutorialFotter(DEFINE_APP.PAGE_ID.ROOM);
                        return;
                    default:
                        break;
                }
                break;
            // The util/tutorial and util/blank APIs are handled by ApiTutorialBlank. Any other API
            // name falls through to the dispatch below.
            case "api":
                if ((string)tutorialAction.parameter["api"] == "util/tutorial"
                    || (string)tutorialAction.parameter["api"] == "util/blank")
                {
                    AppMgrs.tutorial.ApiTutorialBlank();
                    return;
                }
                break;
            default:
                break;
        }

        // Reached by mask or api actions this method did not handle, and by unknown commands. The
        // newest modal gets the action if it asks for tutorial actions; otherwise the current
        // page's panel gets it.
        if (AppMgrs.modal != null
            && AppMgrs.modal.currentModalCtrl.Count > 0
            && AppMgrs.modal.currentModalCtrl.Last.Value.isCallTutorialAction)
        { // モーダルCtrl のアクション呼び出し判定True の場合
            AppMgrs.modal.currentModalCtrl.Last.Value.CallTutorialAction(currentTutorialAction);
        }
        else
        { // ページCtrl アクション呼出し
            AppMgrs.page.currentPageInfo.currentPanel.CallTutorialAction(currentTutorialAction);
        }
    }

    [SerializeField]
    private GameObject objTapScreen;

    private Coroutine waitTapScreenCoroutine;

    /// <summary>
    /// The 1.5 s delay keeps a fast tap from advancing before the player has seen the explanation.
    /// After it, the button is enabled and the prompt is shown.
    /// </summary>
    public IEnumerator WaitTapScreen()
    {
        yield return new WaitForSeconds(1.5f);

        btnExplain.SetEnabled(true);
        objTapScreen.SetActive(true);
    }

    /// <summary>
    /// Hides the prompt and advances, unless no action is set or charaType is 0.
    /// </summary>
    public void OnExplain()
    {
        objTapScreen.SetActive(false);

        if (currentTutorialAction != null && currentTutorialAction.charaType != 0)
        {
            TutorialManager.instance.NextAction();
        }
    }

    // --------------------------------------------------------
    // ページ・パネル変更時
    // --------------------------------------------------------
    public void PageChange()
    {
        // A page change and a panel change both clear every highlighted object.
        ChangePanel();
    }


    // --------------------------------------------------------
    // パネル変更時
    // --------------------------------------------------------
    public void ChangePanel()
    {
        ReturnMaskAll();
    }



    // ====================================================
    // 共通UI
    // ====================================================


    // --------------------------------------------------------
    // 矢印生成
    // --------------------------------------------------------
    public Transform CreateArrow(ARROW_DIRECTION direction, Vector2 targetSize, Transform target)
    {
        // 指先が消えてしまうバグ修正
        ButtonComponent buttonComponent = target.GetComponent<ButtonComponent>();
        if (buttonComponent != null)
        { // ButtonComponentが付いている場合のみ必要
          // ButtonComponentの拡大縮小を除去する
            buttonComponent.TweenScaleInit();
        }

        // The rotation is set on the template before it is cloned, so the clone carries it.
        // Setting it after Instantiate would change only the template.
        imgArrow.transform.localRotation = Quaternion.Euler(0, 0, directionRotation[direction]);

        Transform arrow = Instantiate(objArrow);
        UtilComponent.SetActive(arrow, true);
        arrow.SetParent(target);

        // The arrow sits off the target's centre, on the side facing its direction. For a 200×100
        // target: UP gives (0,-40), DOWN (0,60), RIGHT (-90,0) and LEFT (110,0).
        Vector2 pos = Vector2.zero;
        switch (direction)
        {
            case ARROW_DIRECTION.UP:
                pos.y = -(targetSize.y * 0.5f) + ARROW_MARGIN;
                break;
            case ARROW_DIRECTION.RIGHT:
                pos.x = -(targetSize.x * 0.5f) + ARROW_MARGIN;
                break;
            case ARROW_DIRECTION.DOWN:
                pos.y = (targetSize.y * 0.5f) + ARROW_MARGIN;
                break;
            case ARROW_DIRECTION.LEFT:
                pos.x = (targetSize.x * 0.5f) + ARROW_MARGIN;
                break;
            default:
                break;
        }

        // Under a RectTransform the offset is applied relative to the anchors; a plain Transform
        // uses localPosition instead.
        RectTransform rectTransform = arrow as RectTransform;
        if (rectTransform != null)
        {
            rectTransform.anchoredPosition = pos;
        }
        else
        {
            arrow.localPosition = pos;
        }
        // Z is zeroed so the arrow stays on the target's plane.
        arrow.SetLocalPositionZ(0);

        // World rotation is reset, so the target's own rotation does not turn the arrow; only the
        // template image's rotation applies.
        arrow.rotation = Quaternion.identity;
        arrow.localScale = Vector3.one;

        return arrow;
    }


    // --------------------------------------------------------
    // 矢印にアニメーション
    // --------------------------------------------------------
    public void SetArrowTween(Transform arrow, ARROW_DIRECTION direction)
    {

        // Each arrow bounces 20 units toward its pointing direction over 0.7 s and back, looping
        // forever. For example, an UP arrow at y = -40 moves between -40 and -60.
        switch (direction)
        {
            case ARROW_DIRECTION.UP:
                arrow.DOLocalMoveY(arrow.localPosition.y - 20f, 0.7f)
                .SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo);
                break;
            case ARROW_DIRECTION.RIGHT:
                arrow.DOLocalMoveX(arrow.localPosition.x - 20f, 0.7f)
                .SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo);
                break;
            case ARROW_DIRECTION.DOWN:
                arrow.DOLocalMoveY(arrow.localPosition.y + 20f, 0.7f)
                .SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo);
                break;
            case ARROW_DIRECTION.LEFT:
                arrow.DOLocalMoveX(arrow.localPosition.x + 20f, 0.7f)
                .SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Used by the "wait" command: it advances the tutorial after t seconds.
    /// </summary>
    private IEnumerator Wait(float t)
    {
        yield return new WaitForSeconds(t);
        AppMgrs.tutorial.NextAction();
    }

    public void MoveMaskObject(Transform target, System.Action onComplete = null, bool isTween = true)
    {
        // A null target, or one already recorded in maskObjectLayers, is ignored.
        if (target == null)
        {
            return;
        }

        if (maskObjectLayers.ContainsKey(target))
        {
            return;
        }

        // The move runs through CallbackWaitForFrame with an argument of 1, not right away.
        CallbackWaitForFrame(() =>
        {
            Canvas parentCanvas = target.GetComponentInParent<Canvas>();
            Camera parentCanvasCamera = null;
            if (parentCanvas != null)
            {
                parentCanvasCamera = parentCanvas.worldCamera;
            }
            if (parentCanvasCamera != null)
            {
                // Shifts the target by the vector from its canvas's world camera to this viewer,
                // carrying its offset from that camera across to this viewer's position. This is
                // skipped when there is no canvas or camera.
                target.position += transform.position - parentCanvasCamera.transform.position;
            }

            // The parent LayoutGroup and ContentSizeFitter are disabled before the target is taken
            // out, so they stop laying out the target's old parent. They are not turned back on
            // here.
            LayoutGroup parentLayouter = target.GetComponentInParent<LayoutGroup>();
            if (parentLayouter != null)
            {
                parentLayouter.enabled = false;
            }

            ContentSizeFitter contentSizeFitter = target.GetComponentInParent<ContentSizeFitter>();
            if (contentSizeFitter != null)
            {
                contentSizeFitter.enabled = false;
            }

            // The layer is recorded before SetLayer changes it, because ReturnMaskObject needs the
            // original value.
            maskObjectLayers.Add(target, target.gameObject.layer);
            UtilComponent.SetLayer(target.gameObject, DEFINE_APP.LAYERS.TUTORIAL);

            target.SetParent(parentMaskObject);
            target.SetLocalPositionZ(0);
            // The true argument includes inactive nested canvases, so they also move to the
            // Tutorial sorting layer.
            foreach (Canvas canvas in target.GetComponentsInChildren<Canvas>(true)) canvas.sortingLayerName = DEFINE_APP.SORTING_LAYERS.Tutorial.ToString();

            if (isTween)
            {
                TweenColor(target, 0.5f, DEFINE_APP.COLOR.gray);
            }

            // onComplete runs after the reparent, so an arrow made in it attaches to the already
            // moved target.
            if (onComplete != null)
            {
                onComplete();
            }
        }, 1);
    }

    /// <summary>
    /// Each active Graphic starts at its own colour multiplied by fromColor and tweens back to its
    /// own colour. For example, with a fromColor of (0.5,0.5,0.5,1), a white image starts at half
    /// brightness.
    /// </summary>
    private void TweenColor(Transform target, float duration, Color fromColor)
    {
        Graphic[] graphics = target.GetComponentsInChildren<Graphic>();
        for (int i = 0; i < graphics.Length; i++)
        {
            Color toColor = graphics[i].color;
            Color startColor = toColor * fromColor;
            graphics[i].color = startColor;
            graphics[i].DOColor(toColor, duration);
        }
    }

    public void MoveMaskObject(Transform target, ARROW_DIRECTION arrowDirection, Vector2 targetSize, bool isTween = true)
    {
        // The arrow is created in the completion callback, after the target has been moved.
        MoveMaskObject(target, () =>
        {
            Transform arrow = CreateArrow(arrowDirection, targetSize, target);
            SetArrowTween(arrow, arrowDirection);
        }, isTween);
    }

    /// <summary>
    /// ターゲットを移動
    /// </summary>
    public void MoveMaskObject(Transform target, AppData arrowData)
    {
        // This overload reads highlight settings from action data.
        if (arrowData == null)
        { // 矢印情報が無い場合、矢印なしで移動
            MoveMaskObject(target);
            return;
        }

        // tween_flg defaults to 1 when it is missing or not an int. Any value other than 1 turns
        // the colour tween off.
        int tweenFlg = arrowData.IsInt("tween_flg") ? (int)arrowData["tween_flg"] : 1;

        bool isTween = tweenFlg.Equals(1);
        if (!arrowData.ContainsKey("arrow_type") ||
            !arrowData.ContainsKey("target_w") ||
            !arrowData.ContainsKey("target_h"))
        { // 矢印情報がある程度揃っていない場合、矢印なしで移動
            MoveMaskObject(target, null, isTween);
            return;
        }

        ARROW_DIRECTION direction = ARROW_DIRECTION.UP;
        string arrowType = (string)arrowData["arrow_type"];
        // An arrow_type not in arrowDirection leaves the direction at UP.
        if (arrowDirection.ContainsKey(arrowType)) direction = arrowDirection[arrowType];

        Vector2 targetSize = Vector2.zero;
        targetSize.x = (float)arrowData["target_w"];
        targetSize.y = (float)arrowData["target_h"];

        MoveMaskObject(target, direction, targetSize, isTween);
    }

    /// <summary>
    /// フォーカス（マスク）されたオブジェクトのレイヤーを元に戻す
    /// </summary>
    /// <param name="target"></param>
    public void ReturnMaskObject(Transform target)
    {
        // Restores the recorded layer and forgets the target. It does not change the target's
        // parent or position.
        if (maskObjectLayers.ContainsKey(target))
        {
            UtilComponent.SetLayer(target.gameObject, (DEFINE_APP.LAYERS)maskObjectLayers[target]);
            maskObjectLayers.Remove(target);
        }
    }

    /// <summary>
    /// フォーカス（マスク）されたオブジェクトを全て破棄する
    /// </summary>
    public void ReturnMaskAll()
    {
        // Destroys the highlighted objects themselves; it does not return them to their old
        // parents.
        UtilComponent.DestroyChildren(parentMaskObject);
    }

    public override void OnDestroy()
    {
        // Clearing the static field lets the instance getter load a new prefab next time.
        _instance = null;
        base.OnDestroy();
    }


    // ====================================================
    // チュートリアルのスキップ確認
    // ====================================================
    public void SkipStep(System.Action<int, int> onSkip = null)
    {
        // The current action must carry title, message and tutorial_step; the casts assume those
        // types.
        string title = (string)currentTutorialAction.parameter["title"];
        string message = (string)currentTutorialAction.parameter["message"];
        int tutorialStep = (int)currentTutorialAction.parameter["tutorial_step"];

        // tutorial_action_index is 1-based in the data and becomes 0-based here. For example, 3
        // becomes 2, and a missing key gives 0.
        int tutorialActionIdx = 0;
        if (currentTutorialAction.parameter.ContainsKey("tutorial_action_index"))
        {
            tutorialActionIdx = (int)currentTutorialAction.parameter["tutorial_action_index"] - 1;
        }

        var option = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
        option.option["title"] = title;
        option.option["message"] = message;
        // "はい" continues the tutorial with the next action.
        option.action[BTN_TYPE.DONE] = new ModalBtnOption("はい", DEFINE_APP.SE_ID.DONE, (ModalDisplayOption modalDispOpt) =>
        {
			AppMgrs.tutorial.NextAction();
        });
        // "いいえ" passes the step and 0-based index to onSkip when one is given. Otherwise it jumps
        // ahead itself, calling the util/tutorial API first when the step differs from the cached
        // step, and moving on only in the API's response callback.
        option.action[BTN_TYPE.CANCEL] = new ModalBtnOption("いいえ", DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption modalDispOpt) =>
        {
            if (onSkip != null)
            {
                onSkip(tutorialStep, tutorialActionIdx);
            }
            else
            {
                // ステップが一緒ならセットしてから、違うならapiから進度もらって進める
                if (tutorialStep == Cache.user.param.tutorialStep)
                {
                    AppMgrs.tutorial.ForceCurrentStepAction(tutorialActionIdx);
                    AppMgrs.tutorial.NextPage();
                }
                else
                {
                    var apiAccess = new ApiAccess("util/tutorial",
                        new Dictionary<object, object> { { "tutorial_step", tutorialStep}, },
                        (ServerAccess access, AppData appData) =>
                        {
                            AppMgrs.tutorial.ForceCurrentStepAction(tutorialActionIdx);
                            AppMgrs.tutorial.NextPage();
                        });
                    AppMgrs.access.AccessSet(apiAccess);
                }
            }
        });
        AppMgrs.scene.ShowModal(option);
    }
}
