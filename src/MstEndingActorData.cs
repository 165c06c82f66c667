/// <summary>
/// Holds one ending cast entry, pairing a character name and team with an actor name and voice
/// name; SetData, called by the constructor, fills every field from AppData, and the private
/// setters leave it the only writer.
/// </summary>
public class MstEndingActorData : MstBaseData
{
    public MstEndingActorData(AppData data)
    {
        SetData(data);
    }

    public int charaProfileId { get; private set; }
    public string charaName { get; private set; }
    public int teamId { get; private set; }
    public string actorName { get; private set; }
    public string voiceName { get; private set; }
    public int delFlg { get; private set; }

    public override void SetData(AppData appData)
    {
        this.charaProfileId = (int)appData["chara_profile_id"];
        this.charaName = (string)appData["chara_name"];
        this.teamId = (int)appData["team_id"];
        this.actorName = (string)appData["actor_name"];
        this.voiceName = (string)appData["voice_name"];
        this.delFlg = (int)appData["del_flg"];
    }
}
