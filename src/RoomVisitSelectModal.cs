/*
 * Lets the player pick a room to visit from follower or random lists. ViewActionPrep wires the
 * close and tab buttons and requests the visit list from the server; the success handler fills
 * profiles for both types and calls ViewPreped. ViewActionInstantiate then opens the RANDOM tab.
 * Each tab builds its profile views once, on first selection, and later switches only hide the old
 * tab's views and show the new one's. Picking a user calls context.Visit with that user's id and
 * closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tab button bound to one visit type set in the inspector; it reports that type on click and
/// swaps its sprite and text color for the selected state.
/// </summary>
public class RoomVisitSelectButton : ContentsBehaviour
{
  [SerializeField] private DEFINE_APP.ROOM.VISIT_TYPE visitType;
  [SerializeField] private ButtonComponent button;
  [SerializeField] private SpriteAtlasUV spriteAtlasUv;
  [SerializeField] private UnityEngine.UI.Text buttonText;

  public DEFINE_APP.ROOM.VISIT_TYPE type { get { return visitType; } }

  public void Prepare(Action<DEFINE_APP.ROOM.VISIT_TYPE> onSelect)
  {
    button.BtnInit(() =>
    {
      if (onSelect != null) onSelect(visitType);
    });
  }

  public void SetSelect(bool isSelect)
  {
    if (isSelect)
    {
      spriteAtlasUv.spriteName = "button_choice_yellow";
      UtilComponent.SetLabelColor(buttonText, DEFINE_APP.COLOR.textBlack);
    }
    else
    {
      spriteAtlasUv.spriteName = "button_choice_blue";
      UtilComponent.SetLabelColor(buttonText, DEFINE_APP.COLOR.white);
    }
  }
}

public class RoomVisitSelectModal : ModalController
{
  [SerializeField] private RoomVisitSelectButton[] tabButtons;
  [SerializeField] private ButtonComponent closeButton;
  [SerializeField] private Transform contents;

  private RoomContext context;
  private DEFINE_APP.ROOM.VISIT_TYPE current;
  private Dictionary<DEFINE_APP.ROOM.VISIT_TYPE, List<UserRoomProfileData>> profiles;
  private Dictionary<DEFINE_APP.ROOM.VISIT_TYPE, List<RoomUserProfileDataView>> dataViewHash;

  protected override void ViewActionPrep()
  {
    context = modalDispOpt.option["context"] as RoomContext;
    profiles = new Dictionary<DEFINE_APP.ROOM.VISIT_TYPE, List<UserRoomProfileData>>();
    dataViewHash = new Dictionary<DEFINE_APP.ROOM.VISIT_TYPE, List<RoomUserProfileDataView>>();

    closeButton.BtnInit(() =>
    {
      HideModal();
    });

    for (int i = 0; i < tabButtons.Length; i++)
    {
      tabButtons[i].Prepare(OnSelectVisitButton);
    }

    GetVisitList();
  }

  protected override void ViewActionInstantiate()
  {
    current = DEFINE_APP.ROOM.VISIT_TYPE.RANDOM;
    OnSelectVisitButton(current);

    base.ViewActionInstantiate();
  }

  private void OnSelectVisitButton(DEFINE_APP.ROOM.VISIT_TYPE visitType)
  {
    for(int i=0; i < tabButtons.Length; i++)
    {
      tabButtons[i].SetSelect(tabButtons[i].type == visitType);
    }

    // Here current still holds the previous tab, so its views are hidden before current moves on;
    // on the first call no list exists yet and this is skipped.
    if (dataViewHash.ContainsKey(current))
    {
      foreach (var dataView in dataViewHash[current])
      {
        UtilComponent.SetActive(dataView, false);
      }
    }

    current = visitType;

    if (dataViewHash.ContainsKey(current))
    {
      foreach (var dataView in dataViewHash[current])
      {
        UtilComponent.SetActive(dataView, true);
      }
    }
    else
    {
      dataViewHash.Add(current, new List<RoomUserProfileDataView>());

      // create some
      foreach (var profile in profiles[current])
      {
        // Profiles whose leader card id has no master card entry get no view, so the follower
        // message checks the built view count, not the profile count.
        if(Cache.mst.card.ContainsKey(profile.userLeaderCard.cardId))
        {
          var view = PrefabBehaviour.Load<RoomUserProfileDataView>(
            "Prefabs/Parts/Room/RoomUserProfileDataView", contents);

          view.Init(profile, false, OnSelectVisitUser);
          dataViewHash[current].Add(view);
        }
      }
    }

    // Only the follower tab shows the message, and only when no view was built for it; any type
    // other than FOLLOWER and RANDOM leaves the message as it was.
    switch(current)
    {
      case DEFINE_APP.ROOM.VISIT_TYPE.FOLLOWER:
        UtilComponent.SetActive(txtMessage, (dataViewHash[current].Count <=0));
        break;
      case DEFINE_APP.ROOM.VISIT_TYPE.RANDOM:
        UtilComponent.SetActive(txtMessage, false);
        break;
    }
  }

  private void OnSelectVisitUser(UserProfileData target)
  {
    context.Visit(target.userId);
    HideModal();
  }

  private void GetVisitList()
  {
    var param = new Dictionary<object, object>()
    {
      {"user_id", Cache.user.param.userId}
    };

    // call API
    context.connecter.AccessSet(
      "room/status/get_visit_list",
      param,
      GetVisitListSuccess);
  }

  private void GetVisitListSuccess(ServerAccess access, AppData appData)
  {
    var data = appData["action"]["user_data"];

    // Both lists are added even when the response lacks the key, left empty then, so
    // profiles[current] exists for either tab.
    profiles.Add(
      DEFINE_APP.ROOM.VISIT_TYPE.FOLLOWER,
      new List<UserRoomProfileData>());

    if(data.ContainsKey("follow"))
    {
      foreach (AppData value in data["follow"])
      {
        profiles[DEFINE_APP.ROOM.VISIT_TYPE.FOLLOWER].Add(
          new UserRoomProfileData(value));
      }
    }

    profiles.Add(
      DEFINE_APP.ROOM.VISIT_TYPE.RANDOM,
      new List<UserRoomProfileData>());

    if (data.ContainsKey("random"))
    {
      foreach (AppData value in data["random"])
      {
        profiles[DEFINE_APP.ROOM.VISIT_TYPE.RANDOM].Add(
          new UserRoomProfileData(value));
      }
    }
    
    ViewPreped();
  }
}
