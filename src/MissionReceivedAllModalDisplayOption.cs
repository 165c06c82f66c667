/*
 * Carries the list of received rewards and an optional callback for the received-all modal; the
 * constructor sets only these two, and mstMissionList keeps its default of null.
 */
using System;
using System.Collections.Generic;

public class MissionReceivedAllModalDisplayOption : ModalDisplayOption {

    public MissionReceivedAllModalDisplayOption (string prefabPath, List<PresentData> list, Action callback = null) : base (prefabPath) {
        this.itemDataList = list;
        this.callback = callback;
    }

    public List<PresentData> itemDataList { get; private set; }
    public Action callback { get; private set;}

    public List<MstMissionData> mstMissionList { get; private set;}
}
