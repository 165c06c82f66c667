/*
 * Plays the story title card: ViewPrepStoryTitle activates the title view, resets its Animator and
 * requests a download, and only on success does ViewStoryTitle start the show animation and sound.
 * Animation events then drive the rest: the first enables the tap collider, a tap calls
 * CloseStoryTilte, and the second swaps to the main view and releases the process counter that
 * CloseStoryTilte raised.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdvTitleViewComponent : ContentsBehaviour
{
    public AdventureViewer adventureView;
    Animator animatorTitleView;

    public BoxCollider tapCollider;
    public Image uiPanel;
    public Text lblChapterNo;
    public Text lblTitleName;

    public void ViewPrepStoryTitle(int sceneId)
    {
        UtilComponent.SetActive(adventureView.titleViewr, true);
        animatorTitleView = GetComponent<Animator>();
        // Rebind resets the Animator so a reused title view replays from its initial state.
        animatorTitleView.Rebind();

        RegisterVoiceFile(sceneId);
    }

    /// <summary>
    /// ストーリーに関係する音声キャッシュ
    /// </summary>
    void RegisterVoiceFile(int sceneId)
    {
        ResourceDownLoad resourceDownLoad = new ResourceDownLoad(
            (accessKeeper) =>
            {
                ViewStoryTitle(sceneId);
            },
            /****** Accessエラーが出た時の処理 ******************************/
            (access) =>
            {
                // On failure only an error is logged, so the title animation never starts.
                AppDebug.LogError("ダウンロード失敗");
            });
        AppMgrs.access.AccessKeeperSet(resourceDownLoad, DEFINE_APP.ACCESS.LOADER_TYPE.MANGA, false);
    }

    /// <summary>
    /// 章説明画面の表示
    /// </summary>
    void ViewStoryTitle(int sceneId)
    {
        animatorTitleView.SetBool("isTitleView", true);
        lblChapterNo.text = string.Format("第{0}章{1}話", 1, 1);
        lblTitleName.text = "testでーす";

        AppMgrs.audio.StopBgm();
        AppMgrs.audio.PlaySe("advse_0001");
    }

    //---------------------------------------------
    /// <summary>
    /// (Animationcallback)表示アニメーション終了時に呼ばれる
    /// </summary>
    public void FirstAnimationEndCallback()
    {
        tapCollider.enabled = true;
    }

    /// <summary>
    /// ストーリー説明画面を閉じる
    /// </summary>
    public void CloseStoryTilte()
    {
        if (adventureView.isProcess) { return; }
        // Paired with the ProcessDecrement in SecondAnimationEndCallbak, which runs when the hide
        // animation ends.
        ProcessIncrement();
        AppMgrs.audio.sourceBgm.volume = Cache.kvsOption.bgmVolume;
        adventureView.TapSccreen();
        animatorTitleView.SetBool("isTitleView", false);
    }

    /// <summary>
    /// (Animationcallback)表示アニメーション終了時に呼ばれる
    /// </summary>
    public void SecondAnimationEndCallbak()
    {
        UtilComponent.SetActive(adventureView.mainlViewr, true);
        UtilComponent.SetActive(adventureView.titleViewr, false);
        ProcessDecrement();
    }
}
