/*
 * Covers the screen with a curtain that fades in to a colour or plays a movie, hands control to
 * the caller, then fades out and closes. CurtainModalDisplayOption picks the type and callbacks,
 * and CurtainModalController sets the starting look in ViewActionInstantiate and starts the
 * sequence in ViewActionWillAppear. The fade-in and movie types both end in EndFadeIn, which
 * passes FadeOutCurtain to openedCallback as a continuation. The caller must invoke it, or the
 * curtain stays up and the modal never hides. FADE_OUT_COLOR starts opaque and goes straight to
 * fading out, skipping openedCallback.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Lanbeno;

public class CurtainModalDisplayOption : ModalDisplayOption
{
    public enum TYPE
    {
        FADE_IN_COLOR,
        FADE_OUT_COLOR,
        FADE_IN_MOVIE,
    }

    public TYPE type { get; private set; }
    public Color color { get; private set; }
    public Action<Action> openedCallback { get; private set; }
    public Action closedCallback { get; private set; }
    public float duration { get; private set; }
    public Vector2 movieSize { get; private set; }
    public string moviePath { get; private set; }

    public CurtainModalDisplayOption(TYPE type, Action<Action> openedCallback = null, Action closedCallback = null)
        : base("Prefabs/Modal/Common/CurtainModal", true)
    {
        InitDefault(type, openedCallback, closedCallback);
    }

    /// <summary>
    /// デフォルトパラメタ
    /// </summary>
    private void InitDefault(TYPE type, Action<Action> openedCallback, Action closedCallback)
    {        
        this.type = type;
        this.openedCallback = openedCallback;
        this.closedCallback = closedCallback;
        moviePath = "loginbonus_particl.usm";
        movieSize = new Vector2(1152f, 768f);
        duration = 1.50f;
        // All values but the type and callbacks are fixed defaults: a 1.5 second fade, a 1152 by
        // 768 movie, white for the movie type and gray for the colour fades.
        color = (this.type == TYPE.FADE_IN_MOVIE) ? DEFINE_APP.COLOR.white : DEFINE_APP.COLOR.gray;
    }
}

public class CurtainModalController : ModalController
{
    [SerializeField] private Graphic curtain;
    [SerializeField] private RectTransform objMovie;
    [SerializeField] private CriManaMovieController criMovie;
    [SerializeField] private CriFsBinder binder;

    /// <summary>
    /// Reads the option again on each access rather than storing it.
    /// </summary>
    private CurtainModalDisplayOption opt { get { return GetOption<CurtainModalDisplayOption>(); } }

    public override void Awake()
    {
        base.Awake();
        SetIgnoreOnBackCallback(true);
    }

    protected override void ViewActionInstantiate()
    {
        bool isMovieFadein = opt.type == CurtainModalDisplayOption.TYPE.FADE_IN_MOVIE;
        // FADE_IN_COLOR starts transparent and fades to 1, FADE_OUT_COLOR starts opaque and fades
        // to 0, and the movie type hides the curtain until the movie ends.
        float alpha = (int)opt.type == (int)CurtainModalDisplayOption.TYPE.FADE_IN_COLOR ? 0 : 1;
        UtilComponent.SetGraphicColor(curtain, opt.color);
        UtilComponent.SetGraphicAlpha(curtain, alpha);
        UtilComponent.SetActive(curtain, !isMovieFadein);
        UtilComponent.SetActive(objMovie, isMovieFadein);

        base.ViewActionInstantiate();
    }

    protected override void ViewActionWillAppear()
    {
        switch (opt.type)
        {
            case CurtainModalDisplayOption.TYPE.FADE_IN_MOVIE: StartCoroutine(PlayMovie()); break;
            case CurtainModalDisplayOption.TYPE.FADE_IN_COLOR: FadeInCurtain(); break;
            case CurtainModalDisplayOption.TYPE.FADE_OUT_COLOR: FadeOutCurtain(); break;
        }

        base.ViewActionWillAppear();
    }

    private IEnumerator PlayMovie()
    {
        // The movie stays at zero scale until the player is Ready, so nothing shows while it
        // prepares.
        objMovie.localScale = Vector3.zero;

        // 再生準備
        criMovie.player.SetFile(binder, DEFINE_APP.FILE.GetTempPath(DEFINE_APP.FILE.RESOURCE_TYPE.CRI_USM, opt.moviePath));
        criMovie.player.Prepare();
        while (criMovie.player.status != CriMana.Player.Status.Ready)
        {
            yield return null;
        }

        objMovie.localScale = Vector3.one;
        // 再生
        criMovie.player.Start();
        yield return null;

        // 再生終了まで待機
        while (criMovie.player.frameInfo == null || criMovie.player.frameInfo.frameNo < criMovie.player.movieInfo.totalFrames - 10)
        {
            yield return null;
        }

        // フレームが残るのが嫌なので停止処理を挟む
        criMovie.player.Stop();
        // The curtain is switched on here at the full alpha set in ViewActionInstantiate, so the
        // fade out that follows starts from an opaque curtain.
        UtilComponent.SetActive(curtain, true);
        UtilComponent.SetActive(objMovie, false);

        EndFadeIn();
    }

    private void FadeInCurtain()
    {
        curtain.DoAlpha(1, opt.duration)
            .OnComplete(EndFadeIn);
    }

    private void EndFadeIn()
    {
        // フェードイン時用の処理
        if (opt.openedCallback != null)
        {
            // それ以外が指定されてたら、処理の最後でOutに持っていく
            opt.openedCallback(FadeOutCurtain);
        }
        else
        {
            // 処理無い場合はそのまま抜く
            FadeOutCurtain();
        }
    }

    private void FadeOutCurtain()
    {
        // OUT処理
        curtain.DoAlpha(0, opt.duration)
            .OnComplete(() =>
                {
                    // 終了時
                    if (opt.closedCallback != null)
                    {
                        opt.closedCallback();
                    }

                    // Hides only after closedCallback has run.
                    HideModal();
                });
    }
}
