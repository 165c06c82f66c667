/// <summary>
/// Holds one character actor master row; SetData, called by the constructor, reads the
/// chara_actor_id, chara_actor_name, name_plate_id, chara_profile_id and del_flg keys and
/// overwrites every field, and the private setters leave it the only writer.
/// </summary>
public class MstCharaActorData : MstBaseData
{
    public MstCharaActorData(AppData data)
    {
        SetData(data);
    }

    public int charaActorId { get; private set; }
    public string charaActorName { get; private set; }
    public int namePlateId { get; private set; }
    public int charaProfileId { get; private set; }
    public int delFlg { get; private set; }

    public override void SetData(AppData appData)
    {
        this.charaActorId = (int)appData["chara_actor_id"];
        this.charaActorName = (string)appData["chara_actor_name"];
        this.namePlateId = (int)appData["name_plate_id"];
        this.charaProfileId = (int)appData["chara_profile_id"];
        this.delFlg = (int)appData["del_flg"];
    }
}
