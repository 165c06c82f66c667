/// <summary>
/// GetRandomCharaId picks uniformly from 1 to limit + 1 and maps limit + 1 to 501; with a limit of
/// 10 the result is 1–10 or 501.
/// </summary>
public static class UtilProject
{
    /// <summary>
    /// Arguments
    /// 	isMain : メインキャラIDを取得するかどうか　falseでサブキャラIDを取得
    /// </summary>
    public static int GetRandomCharaId(bool isMain = true)
    {
        int limit = isMain ? DEFINE_APP.CHARA_VOICE_RANDOM_MIN : DEFINE_APP.CHARA_VOICE_RANDOM_MAX;
        int charaId = UnityEngine.Random.Range(1, limit + 2);
        if (charaId == limit + 1) {
            charaId = 501;
        }
        return charaId;
    }
}
