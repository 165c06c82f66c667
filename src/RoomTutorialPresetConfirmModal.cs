/*
 * Tutorial confirmation for one default room preset: the display option carries the preset and two
 * callbacks, the modal shows the preset, Select passes it to onSelect, and both Close and the back
 * action call onClose; each path hides the modal after its callback, and a null callback is
 * skipped.
 */
using UnityEngine;

public class RoomTutorialPresetConfirmModalDisplayOption : RoomModalDisplayOptionBase
{
  public System.Action<MstRoomDefaultSetData> onSelect { get; private set; }
  public System.Action onClose { get; private set; }
  public MstRoomDefaultSetData defaultpresetData { get; private set; }

  public RoomTutorialPresetConfirmModalDisplayOption(
    RoomContext context,
    MstRoomDefaultSetData defaultpresetData,
    System.Action<MstRoomDefaultSetData> onSelect,
    System.Action onClose
  ) : base("Prefabs/Modal/Room/Tutorial/RoomTutorialPresetConfirmModal", context)
  {
    this.defaultpresetData = defaultpresetData;
    this.onSelect = onSelect;
    this.onClose = onClose;
  }
}

public class RoomTutorialPresetConfirmModal : ModalController
{
  [SerializeField]
  private ButtonComponent btnSelect;
  [SerializeField]
  private ButtonComponent btnClose;
  [SerializeField]
  private RoomPresetDataView presetDataView;

  private RoomTutorialPresetConfirmModalDisplayOption displayOption;

  protected override void ViewActionInstantiate()
  {
    displayOption = GetOption<RoomTutorialPresetConfirmModalDisplayOption>();

    presetDataView.Show(displayOption.defaultpresetData);

    btnSelect.BtnInit(
      () =>
      {
        if(displayOption.onSelect != null)
        {
          displayOption.onSelect(displayOption.defaultpresetData);
        }
        HideModal();
      });

    btnClose.BtnInit(
      () =>
      {
        if (displayOption.onClose != null)
        {
          displayOption.onClose();
        }
        HideModal();
      });

    // The back action mirrors the Close button, so backing out is reported to onClose the same
    // way.
    SetOnBackCallback(() =>
    {
      if (displayOption.onClose != null)
      {
        displayOption.onClose();
      }
      HideModal();
    });
    
    base.ViewActionInstantiate();
  }
}
