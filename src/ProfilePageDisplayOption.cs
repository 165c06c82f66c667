/*
 * Describes the profile page and picks its first panel when that panel is read. Own and other-user
 * profiles are both handled here.
 */
using UnityEngine;

//=====Option=====
/// <summary>
/// メニュー画面のプロフィールパネル全体のオプション
/// プロフィールTopかフォロワープロフィールかを
/// userIdの有無で判定してTopのパネルIDを切り替える
/// </summary>
public class ProfilePageDisplayOption : PageDisplayOption
{
    //----------コンストラクタ
    public ProfilePageDisplayOption() : base() { }
    /// <summary>
    /// The AppData argument is ignored, so userId stays null.
    /// </summary>
    public ProfilePageDisplayOption(AppData appData) : base() { }

    public ProfilePageDisplayOption(string userId) : base()
    {
        this.userId = userId;
    }

    // ページ番号
    public override DEFINE_APP.PAGE_ID pageId { get { return DEFINE_APP.PAGE_ID.PROFILE; } }
    // 最初に表示されるべきパネルのオプション
    public override PanelDisplayOption firstPnlDispOpt
    {
        get
        {
            // A null or empty id, or the current user's own id, falls through to the own profile
            // top; any other id opens the other-user panel with that id.
            if (!string.IsNullOrEmpty(userId) && !userId.Equals(Cache.user.param.userId))
            {
                // 他ユーザのプロフィールTop
                return new OthersProfileTopPanelDisplayOption(this.userId);
            }

            // プロフィール関連全般の共通TOPに遷移
            return new ProfileTopPanelDisplayOption();
        }
    }

    public string userId { get; private set; }
}
