/*
 * Plays a character's order line over a fading backdrop. ViewActionInstantiate loads the character
 * view and continues setup only once it has initialised. ViewActionWillAppear resets state, picks
 * a random "order" voice for the character, starts the typewriter text and fades the background
 * in. Update polls the typewriter so it can show the end cursor. The first tap completes the text,
 * and a later tap after tapIgnoreTime fades out, runs onEnded and closes the modal.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar-バイト-エフェクト表示モーダル表示オプション
/// </summary>
public class RoomOrderEffectModalDisplayOption : ModalDisplayOption
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RoomOrderEffectModalDisplayOption"/> class.
    /// </summary>
    /// <param name="context">Context.</param>
    /// <param name="charaId">Chara identifier.</param>
    /// <param name="onEnded">On ended.</param>
    public RoomOrderEffectModalDisplayOption(RoomContext context, int charaId, System.Action onEnded) : base("Prefabs/Modal/Room/Order/RoomOrderEffectModal")
    {
        this.context = context;
        this.charaId = charaId;
        this.onEnded = onEnded;
    }

    public RoomContext context { get; private set; }
    public int charaId { get; private set; }
    public System.Action onEnded { get; private set; }
}

/// <summary>
/// Bar-バイト-エフェクト表示モーダル
/// </summary>
public class RoomOrderEffectModal : ModalController
{
    // 背景
    [SerializeField]
    private Image bgImage;

    // キャラ名
    [SerializeField]
    private Text charaNameText;

    // セリフテキスト
    [SerializeField]
    private UguiTypewriterAnimation serifText;

    // 閉じるボタン
    [SerializeField]
    private ButtonComponent closeButton;

    /// <summary>
    /// Seconds after appearing before a tap may close the modal.
    /// </summary>
    [SerializeField]
    private float tapIgnoreTime;

    [SerializeField]
    private GameObject endCursorObject;

    // コンテキスト
    private RoomContext context;

    // セリフのあるキャラID
    private int charaId;

    // 終了コールバック
    private System.Action onEnded;

    // 再生時間
    private float timer;

    // セリフ演出が終了したかどうか
    private bool isSerifEnd;

    /// <summary>
    /// Set once closing starts, so further taps are ignored.
    /// </summary>
    private bool isClose;

    private AdvActorCharaDataView actorCharaDataView;

    void Update()
    {
        // Seconds since ViewActionWillAppear reset the timer, compared with tapIgnoreTime in
        // OnClick.
        timer += Time.deltaTime;

        if (!isSerifEnd)
        {
            // タイプライター演出終了チェック
            isSerifEnd = serifText.IsEnd();
            if (isSerifEnd)
            {
                ShowEndCursor();
            }
        }
    }

    protected override void ViewActionInstantiate()
    {
        RoomOrderEffectModalDisplayOption modalDisplayOption = GetOption<RoomOrderEffectModalDisplayOption>();
        context = modalDisplayOption.context;
        charaId = modalDisplayOption.charaId;
        onEnded = modalDisplayOption.onEnded;

        actorCharaDataView = PrefabBehaviour.Load<AdvActorCharaDataView>("Prefabs/Parts/Story/AdvActorCharaDataView", transform);
        // Made first sibling so it sits behind the modal's other children.
        actorCharaDataView.transform.SetAsFirstSibling();
        actorCharaDataView.InitChara(Cache.mst.chara[charaId], () =>
        {
            // Setup continues only after the character has initialised.
            base.ViewActionInstantiate();
        }, 1);
    }

    /// <summary>
    /// Raises the will appear event.
    /// </summary>
    protected override void ViewActionWillAppear()
    {
        timer = 0;
        isSerifEnd = false;
        isClose = false;
        string charaName = string.Empty;
        // An unknown charaId leaves the name empty.
        if (Cache.mst.chara.ContainsKey(charaId))
        {
            charaName = Cache.mst.chara[charaId].charaName;
        }
        UtilComponent.SetLabel(charaNameText, charaName);

        // セリフ演出終了マーク非表示
        UtilComponent.SetActive(endCursorObject, false);

        MstCharaVoiceData data = null;
        if (context.charaVoices.ContainsKey(charaId))
        {
            data = AppMgrs.voice.Random(context.charaVoices[charaId], "order");
        }

        // Without a voice for this character, no line is started and the end cursor appears at
        // once.
        if (data != null)
        {
            serifText.Initialize(data.voiceWords);
            actorCharaDataView.PlayVoice(data.cueName);
        }
        else
        {
            ShowEndCursor();
        }

        closeButton.BtnInit(OnClick);

        // 戻るボタン無視
        SetIgnoreOnBackCallback(true);

        StartCoroutine(Open());

        base.ViewActionWillAppear();
    }

    private void ShowEndCursor()
    {
        UtilComponent.SetActive(endCursorObject, true);
    }

    /// <summary>
    /// 開く演出
    /// </summary>
    private IEnumerator Open()
    {
        var color = bgImage.color;
        // Alpha rises by 0.05 per frame up to 0.7, e.g. from 0 in about 14 frames, then is set to
        // exactly 0.7.
        float end = 0.7f;
        while (color.a < end)
        {
            color.a += 0.05f;
            bgImage.color = color;
            yield return null;
        }
        color.a = end;
        bgImage.color = color;
    }

    /// <summary>
    /// 閉じる演出
    /// </summary>
    private IEnumerator Close()
    {
        Color color = bgImage.color;
        float end = 0f;

        // Fades to zero by the same step, then runs onEnded before closing the modal.
        while (color.a > end)
        {
            color.a -= 0.05f;
            bgImage.color = color;
            yield return null;
        }
        color.a = end;
        bgImage.color = color;

        if (onEnded != null)
        {
            onEnded();
        }

        HideModal();
    }

    /// <summary>
    /// Raises the click event.
    /// </summary>
    void OnClick()
    {
        if (isClose)
        {
            return;
        }

        // A tap while the text is still typing completes it. Closing needs a tap once the text has
        // ended and timer exceeds tapIgnoreTime; with 0.5, a tap at 0.3 s does nothing.
        if (!isSerifEnd)
        {
            isSerifEnd = true;
            serifText.ShowAllText();
            ShowEndCursor();
        }
        else if (timer > tapIgnoreTime)
        {
            StartCoroutine(Close());
            isClose = true;
        }
    }
}
