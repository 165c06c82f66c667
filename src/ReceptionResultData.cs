/// <summary>
/// Parses a reception result action: the notice and the before and after encounter gauges are
/// optional and default to null or 0, the top info is always built from the same action, and the
/// character trust result exists only when chara_trust_result is present.
/// </summary>
public class ReceptionResultData
{
    public ReceptionResultData(AppData action)
    {
        notice = null;
        if (action.ContainsKey("notice"))
        {
            notice = action["notice"];
        }

        beforeEncountGauge = 0.0f;
        if (action.ContainsKey("before_encount_gauge"))
        {
            beforeEncountGauge = (float)action["before_encount_gauge"];
        }

        afterEncountGauge = 0.0f;
        if (action.ContainsKey("after_encount_gauge"))
        {
            afterEncountGauge = (float)action["after_encount_gauge"];
        }

        topInfo = new ReceptionResultTopInfo(action);

        // Stays null without that key, so readers must check it before use.
        charaTrustInfo = null;
        if (action.ContainsKey("chara_trust_result"))
        {
            charaTrustInfo = new ReceptionResultCharaTrustInfo(action["chara_trust_result"]);
        }
    }
    
    public ReceptionResultTopInfo topInfo { get; private set; }

    public ReceptionResultCharaTrustInfo charaTrustInfo { get; private set; }

    public AppData notice { get; private set; }
    public float beforeEncountGauge { get; private set; }
    public float afterEncountGauge { get; private set; }
}
