/*
 * Option for the panel release modal, holding the panel view, card and release callback, all fixed
 * by the constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// カクテルロードDisplayOption
/// </summary>
public class CocktailRoadPanelReleaseModalDisplayOption : ModalDisplayOption
{
    public CocktailRoadPanelDataView panelDataView { get; private set; }
    public UserCardData userCardData { get; private set; }
    /// <summary>
    /// The constructor does not assign userItemDic, and the modal reads item counts from
    /// Cache.user.userItemDic instead.
    /// </summary>
    public Dictionary<int, ItemInfo> userItemDic { get; private set; }
    public Action<int, CocktailRoadPanelDataView, UserCardData> callbackReleasePanel { get; private set; }

    public CocktailRoadPanelReleaseModalDisplayOption(
        string prefabPath,
        CocktailRoadPanelDataView panelDataView,
        UserCardData userCardData,
        Action<int, CocktailRoadPanelDataView, UserCardData> callbackReleasePanel
        ) : base(prefabPath)
    {
        this.panelDataView = panelDataView;
        this.userCardData = userCardData;
        this.callbackReleasePanel = callbackReleasePanel;
    }
}
