/*
 * Option for the ok/cancel modal, with one constructor per mode. The release constructor fills the
 * callback, panel view, card and flag and leaves modalMessage null, which makes the controller
 * show the confirmation. The message constructor sets only modalMessage, so the notice is shown
 * and the release fields stay null and 0.
 */
using System;

public class CocktailRoadOkCancelModalDisplayOption : ModalDisplayOption
{
    public Action<int, CocktailRoadPanelDataView, UserCardData> callbackReleasePanel { get; private set; }
    public CocktailRoadPanelDataView panelDataView { get; private set; }
    public UserCardData userCardData { get; private set; }
    public int specialFlg { get; private set; }
    public string modalMessage { get; private set; }

    public CocktailRoadOkCancelModalDisplayOption(
        string prefabPath,
        Action<int, CocktailRoadPanelDataView, UserCardData> callbackReleasePanel,
        CocktailRoadPanelDataView panelDataView,
        UserCardData userCardData,
        int specialFlg
        ) : base(prefabPath)
    {
        this.callbackReleasePanel = callbackReleasePanel;
        this.panelDataView = panelDataView;
        this.userCardData = userCardData;
        this.specialFlg = specialFlg;
    }

    /// <summary>
    /// モーダルメッセージ
    /// </summary>
    /// <param name="prefabPath"></param>
    /// <param name="modalMessage"></param>
    public CocktailRoadOkCancelModalDisplayOption(
        string prefabPath,
        string modalMessage
        )
        : base(prefabPath)
    {
        this.modalMessage = modalMessage;
    }
}
