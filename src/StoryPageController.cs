/*
 * Swaps, shows, conditionally replaces and hides the story page's background RawImage reference,
 * toggling its GameObject through UtilComponent.SetActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryPageController : PageController
{
    /// <summary>
    /// 背景.
    /// </summary>
    public RawImage texPageBgImageView;

    /// <summary>
    /// ストーリーページ背景をセットする.
    /// </summary>
    public void SetStoryPageBackground( RawImage uiTexture )
    {
        // 背景テクスチャをセット後表示する.
        texPageBgImageView = uiTexture;
        // The field now refers to the passed RawImage itself, not to a copy of its texture, and
        // that object is then shown.
        UtilComponent.SetActive( texPageBgImageView.gameObject, true );
    }

    /// <summary>
    /// 背景がNULLの場合に背景テクスチャを張り替える.
    /// </summary>
    public void UpdateStoryPageBackground( RawImage uiTexture )
    {
        // テクスチャがない場合のみセットする
        if( texPageBgImageView.mainTexture == null )
        {
            // Needs texPageBgImageView already set, since its mainTexture is read first.
            SetStoryPageBackground( uiTexture );
        }
    }

    /// <summary>
    /// ストーリーページ背景をリセットする.
    /// </summary>
    public void RestStoryPageBackground()
    {
        // 背景非表示.
        UtilComponent.SetActive( texPageBgImageView.gameObject, false );
    }
}
