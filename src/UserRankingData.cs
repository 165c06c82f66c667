/// <summary>
/// Profile data extended with ranking fields. Init takes score, rank and the self flag from its
/// arguments, and takes the center card id, illust type and nickname from data only when each key
/// is present, leaving the inherited value unchanged otherwise.
/// </summary>
public class UserRankingData : UserProfileData
{
	public UserRankingData ()
	{
	}
    // ランキング独自の情報
    public int score { get; private set; }
    public int ranking { get; private set; }
    public bool isSelf { get; private set; }

    //ランキングリストの情報から
    public void Init(AppData data, int score, int ranking, bool isSelf = false)
    {
        this.score = score;
        this.ranking = ranking;
        this.isSelf = isSelf;

        if (data.ContainsKey("main_leader_card_id"))
        {
            AppDebug.LogError("ログ1 ==" + data["main_leader_card_id"], "Develop");
            AppDebug.LogError("ログ2 ==" + (int)data["main_leader_card_id"], "Develop");
            this.mainCenterCardUniqueId = (int)data["main_leader_card_id"];
        }
        if (data.ContainsKey("main_leader_card_illust_type"))
        {
            this.mainCenterCardIllustType = (int)data["main_leader_card_illust_type"];
        }
        if (data.ContainsKey("nickname"))
        {
            this.userName = (string)data["nickname"];
        }
    }
}
