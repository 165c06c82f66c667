/// <summary>
/// Wraps a login bonus text row without copying its fields: SetData keeps the AppData reference,
/// and each property reads and casts its key on access, so a missing key or wrong type fails only
/// when that property is read.
/// </summary>
public class MstLoginBonusTextData : MstBaseData {

	public MstLoginBonusTextData (AppData data) {
		SetData (data);
	}

    public AppData appData { get; protected set; }
	
	public int loginBonusTextId { get { return (int)appData["login_bonus_text_id"]; } }
    public string text { get { return (string)appData ["text"]; } }
	public int charaActorId { get { return (int)appData["chara_actor_id"]; } }
	public int delFlg { get { return (int)appData ["del_flg"]; } }
    public long revision { get { return (long)appData ["revision"]; } }
    public string createDate { get { return (string)appData ["create_date"]; } }
    public string updateDate { get { return (string)appData ["update_date"]; } }

    public override void SetData (AppData appData) {
        this.appData = appData;
    }
}
