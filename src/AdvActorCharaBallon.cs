/*
 * Shows one atlas sprite as a speech balloon and animates its alpha with DOTween: showing fades it
 * in with two blinks, and hiding fades it out and then deactivates the object. Both methods share
 * the single sequence field, so each call kills any tween still running before it builds its own,
 * and the optional callback runs when the new sequence completes.
 */
using UnityEngine;
using Lanbeno;
using UnityEngine.UI;
using DG.Tweening;

public class AdvActorCharaBallon : PrefabBehaviour
{
    [SerializeField]
    GameObject objBallon;
    [SerializeField]
    SpriteAtlasUV balloonSpriteAtlas;
    Sequence sequenceBalloon;

    /// <summary>
    /// 吹き出しを表示する
    /// </summary>
    /// <param name="imageName"></param>
    public void ShowBalloon(string imageName, float speed = 0.1f, System.Action cb = null)
    {
        UtilComponent.SetSpriteAtlasUV(balloonSpriteAtlas, imageName);
        UtilComponent.SetGraphicAlpha(balloonSpriteAtlas.image, 0f);
        UtilComponent.SetActive(gameObject, true);
        balloonSpriteAtlas.SetNativeSize();

        if (sequenceBalloon != null) { sequenceBalloon.Kill(); }
        sequenceBalloon = DOTween.Sequence();
        // Three passes give in, out, in, out, in: five tweens of speed seconds each, so the
        // default 0.1 takes 0.5 seconds and ends fully visible.
        var roopCount = 3;
        for (int i = 1; i <= roopCount; i++)
        {
            sequenceBalloon.Append(balloonSpriteAtlas.image.DoAlpha(1f, speed));
            if (!i.Equals(roopCount))
            {
                sequenceBalloon.Append(balloonSpriteAtlas.image.DoAlpha(0f, speed));
            }
        }
        if (cb != null) { sequenceBalloon.OnComplete(() => { cb(); }); }
    }

    /// <summary>
    /// 吹き出しを非表示にする
    /// </summary>
    public void HideBalloon(float speed = 0.1f, System.Action cb = null)
    {
        if (sequenceBalloon != null) { sequenceBalloon.Kill(); }
        sequenceBalloon = DOTween.Sequence();
        sequenceBalloon.Append(balloonSpriteAtlas.image.DoAlpha(0f, speed));
        sequenceBalloon.OnComplete(() =>
        {
            UtilComponent.SetActive(gameObject, false);
            if (cb != null) { cb(); }
        });
    }
}
