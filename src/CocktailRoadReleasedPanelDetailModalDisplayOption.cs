/*
 * Option for the released panel detail modal; it carries only the prefab path and the panel view
 * to show.
 */
using UnityEngine;

public class CocktailRoadReleasedPanelDetailModalDisplayOption : ModalDisplayOption
{
    public CocktailRoadPanelDataView panelDataView { get; private set; }
    public CocktailRoadReleasedPanelDetailModalDisplayOption(
        string prefabPath,
        CocktailRoadPanelDataView panelDataView
        ) : base(prefabPath)
    {
        this.panelDataView = panelDataView;
    }
}
