/*
 * Holds one tutorial step transition: the step number, its load key, a description, the API send
 * type and the destination page parameters. The page column holds JSON that is decoded into
 * AppData only when it is non-empty.
 */
using UnityEngine;

public class MstFrontTutorialTransitionData : MstBaseData
{

    public MstFrontTutorialTransitionData(AppData data)
    {
        SetData(data);
    }

    /// <summary>
    /// チュートリアルステップ
    /// </summary>
    public int tutorialStep { get; private set; }

    /// <summary>
    /// チュートリアルステップの読み込みキー
    /// </summary>
    public string tutorialStepKey { get; private set; }

    /// <summary>
    /// ステップの説明
    /// </summary>
    public string stepDiscription { get; private set; }

    /// <summary>
    /// チュートリアルAPIの送信タイプ
    /// </summary>
    public string tutorialStepIncrementApi { get; private set; }

    /// <summary>
    /// 遷移先のページのパラメータ
    /// </summary>
    public AppData pageParam { get; private set; }

    public override void SetData(AppData data)
    {
        this.tutorialStep = (int)data["tutorial_step_id"];
        var page = (string)data["page"];
        // An empty or null page column leaves pageParam null, so readers must handle a missing
        // destination.
        if (!string.IsNullOrEmpty(page))
            pageParam = MiniJsonData.Deserialize(page);

        this.stepDiscription = (string)data["step_discription"];
        this.tutorialStepIncrementApi = (string)data["tutorial_step_increment_api"];
        this.tutorialStepKey = (string)data["tutorial_step_key"];
    }
}
