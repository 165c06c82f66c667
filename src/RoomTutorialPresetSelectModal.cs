/*
 * Tutorial picker over the default room presets in master data: one view per preset is built into
 * a horizontal scroll list, the first starts selected and taps move the selection. The confirm
 * button passes the selected preset to onSelect and closes, and the back action is switched off.
 * Each frame Update recomputes whether the list can scroll and which edge arrows to show.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomTutorialPresetSelectModalDisplayOption : RoomModalDisplayOptionBase
{
  public DEFINE_APP.ROOM.PRESET_SELECT_MODE selectMode { get; private set; }
  public System.Action<MstRoomDefaultSetData> onSelect { get; private set; }

  public RoomTutorialPresetSelectModalDisplayOption(
    RoomContext context,
    System.Action<MstRoomDefaultSetData> onSelect
  ) : base("Prefabs/Modal/Room/Tutorial/RoomTutorialPresetSelectModal", context)
  {
    this.onSelect = onSelect;
  }
}

public class RoomTutorialPresetSelectModal : ModalController
{
  [SerializeField]
  private Transform contents;
  [SerializeField]
  private ButtonComponent btnPresetSelect;
  [SerializeField]
  private ScrollRect scrollRect;
  [SerializeField]
  private GameObject objLeftArrow;
  [SerializeField]
  private GameObject objRightArrow;

  private RoomTutorialPresetSelectModalDisplayOption displayOption;
  private RoomPresetDataView selectPresetDataView;
  private RoomPresetDataView[] presetDataViewList;
  private LayoutGroup contentLayoutGroup;

  private void Update()
  {
    UpdateScrollArrow();
  }

  protected override void ViewActionInstantiate()
  {
    displayOption = GetOption<RoomTutorialPresetSelectModalDisplayOption>();
    btnPresetSelect.BtnInit(OnPresetSelected);
    SetIgnoreOnBackCallback(true);
    CreateDataViewList();
    base.ViewActionInstantiate();
  }

  private void CreateDataViewList()
  {
    // Existing children under contents are removed before the views are rebuilt; the array keeps
    // master list order.
    UtilComponent.DestroyChildren(contents);
    var presetList = Cache.mst.room.defaultSet;
    presetDataViewList = new RoomPresetDataView[presetList.Count];
    for (int i = 0; i < presetList.Count; i++)
    {
      var dataView = PrefabBehaviour.Load<RoomPresetDataView>(
        "Prefabs/Parts/Room/Tutorial/RoomTutorialPresetDataView",
        contents);

      dataView.Show(presetList[i], OnSelectChanged);
      presetDataViewList[i] = dataView;
    }

    selectPresetDataView = presetDataViewList[0];
    selectPresetDataView.SetSelect(true);
  }

  private void OnSelectChanged(BaseDataView dataView)
  {
    var presetDataView = dataView as RoomPresetDataView;

    // Switches only when a different preset id is tapped; tapping the selected one just sets it
    // selected again, so the selection never clears.
    if(selectPresetDataView.defaultPresetData.room_default_set_id
      != presetDataView.defaultPresetData.room_default_set_id)
    {
      selectPresetDataView.SetSelect(false);
      selectPresetDataView = presetDataView;
    }

    selectPresetDataView.SetSelect(true);
  }

  private void UpdateScrollArrow()
  {
    float contentWidth = scrollRect.content.rect.width;
    // Unity's object bool check treats a missing or destroyed component as false, so the
    // LayoutGroup lookup repeats each frame until one is found.
    if (contentLayoutGroup == false)
    {
      contentLayoutGroup = scrollRect.content.GetComponent<LayoutGroup>();
    }
    if (contentLayoutGroup != false)
    {
      contentWidth -= contentLayoutGroup.padding.left;
      contentWidth -= contentLayoutGroup.padding.right;
    }
    // Scrolling is enabled only when the content, minus its left and right padding, is wider than
    // the viewport. Example: 900 wide with 20 padding each side leaves 860, which scrolls in an
    // 800 viewport.
    scrollRect.horizontal = (
      contentWidth > scrollRect.viewport.rect.width
    );

    // update the arrows
    if (scrollRect.horizontal)
    {
      // The 0.01 and 0.99 margins hide an arrow once the list is within 1% of that end.
      SetArrowActive(objLeftArrow, (scrollRect.horizontalNormalizedPosition > 0.01f));
      SetArrowActive(objRightArrow, (scrollRect.horizontalNormalizedPosition < 0.99f));
    }
    else
    {
      SetArrowActive(objLeftArrow, false);
      SetArrowActive(objRightArrow, false);
    }
  }

  private void SetArrowActive(GameObject target, bool isActive)
  {
    if (target != null )
    {
      if (target.activeSelf != isActive)
      {
        UtilComponent.SetActive(target, isActive);
      }
    }
  }

  public void OnPresetSelected()
  {
    if(displayOption.onSelect != null)
    {
      displayOption.onSelect(selectPresetDataView.defaultPresetData);
    }

    HideModal();
  }
}
