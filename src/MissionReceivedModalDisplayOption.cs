/*
 * Carries the present and mission status that the mission-received modal shows, plus an optional
 * callback; all three are set only through the constructor.
 */
using System;

public class MissionReceivedModalDisplayOption : ModalDisplayOption
{
    public UserMissionStatusData statusData { get; private set; }
    public PresentData presentData { get; private set; }
    public Action callback { get; private set; }
    public MissionReceivedModalDisplayOption(string prefabPath, PresentData presentData, UserMissionStatusData statusData, Action callback = null) : base(prefabPath)
    {
        this.presentData = presentData;
        this.statusData = statusData;
        this.callback = callback;
    }
}
