/// <summary>
/// StreamingAssetsに配備するファイル設定
/// </summary>
public static class StreamingAssetsSetting
{
    /// <summary>
    /// Relative paths with forward slashes; the array is not readonly, so its entries can be
    /// replaced at runtime.
    /// </summary>
    public static string[] FILE_PATHS = new string[]
    {
        "cri_acb/preset.acb",

        "cri_acb/se_preset.acb",

        "cri_acf/kakupuri.acf",

        "db/local.db",

        "db/user.db",

        "image/actor/150101/actor_base_01.png",
    };
}
