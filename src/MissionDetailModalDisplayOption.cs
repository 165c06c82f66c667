/*
 * Carries what the mission detail modal needs: the user's mission status plus two optional
 * callbacks, one handed to the Twitter posting modal and one run after the confirm action.
 */
using System;

public class MissionDetailModalDisplayOption : ModalDisplayOption {
    
    public MissionDetailModalDisplayOption (string prefabPath, UserMissionStatusData statusData, Action updateCallback = null, Action hideCallback = null) : base (prefabPath) {
        this.statusData = statusData;
        this.updateCallback = updateCallback;
        this.hideCallback = hideCallback;
    }

    public UserMissionStatusData statusData { get; private set; }
    public Action updateCallback { get; private set; }
    public Action hideCallback { get; private set; }
}
