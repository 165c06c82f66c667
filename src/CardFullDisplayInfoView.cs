/*
 * Shows a CardFullDisplayInfo on screen. Init stores the info, and SetView toggles the particle,
 * stand and shadow objects and loads the still and stand images by the names the info carries.
 * ShowAnimation must come after Init, because it reads the stored info. It runs a hide-out
 * transition on either the stand or the still image and restarts the particle system that matches
 * the card's rarity.
 */
using UnityEngine;

/// <summary>
/// カードのフルデータの表示
/// </summary>
public class CardFullDisplayInfoView : BaseDataView
{
    //==============================
    // インスペクターの設定

    [SerializeField]
    GameObject objParticleDown;
    [SerializeField]
    GameObject objParticleFlash;
    [SerializeField]
    GameImageView imgBGStill;
    [SerializeField]
    GameImageView imgStand;
    [SerializeField]
    GameImageView imgStandShadow;

    /// <summary>
    /// カードのレアリティに対応したエフェクト、レアリティ順に配列の先頭から使用する
    /// </summary>
    [SerializeField]
    ParticleSystem[] particles;

    //==============================
    // インスタンス変数

    /// <summary>
    /// カードのフルデータ
    /// </summary>
    public CardFullDisplayInfo cardFullInfo { get; private set; }

    //==============================
    // メソッド

    public void Init(CardFullDisplayInfo cardFull)
    {
        cardFullInfo = cardFull;

        SetView();
    }

    /// <summary>
    /// レアリティによるテキスト/画像の切り替え
    /// </summary>
    void SetView()
    {
        // With no info stored, the view keeps whatever state it already had.
        if (cardFullInfo == null)
        {
            return;
        }

        UtilComponent.SetActive(objParticleDown, cardFullInfo.isParticleDown);

        UtilComponent.SetActive(objParticleFlash, cardFullInfo.isParticleFlash);

        // Shadow and stand share one flag and, when shown, load the same image name.
        UtilComponent.SetActive(imgStandShadow, cardFullInfo.isStand);
        UtilComponent.SetActive(imgStand, cardFullInfo.isStand);

        // 背景
        if (imgBGStill != null)
        {
            imgBGStill.LoadImageName(cardFullInfo.imageNameBgStill);
        }
        // 立ち絵&立ち絵影
        if (cardFullInfo.isStand)
        {
            if (imgStandShadow != null)
            {
                imgStandShadow.LoadImageName(cardFullInfo.imageNameStand);
            }
            if (imgStand != null)
            {
                imgStand.LoadImageName(cardFullInfo.imageNameStand);
            }
        }
    }

    /// <summary>
    /// アニメーション演出
    /// </summary>
    public void ShowAnimation()
    {
        // 立ち絵ビリ
        if (cardFullInfo.isStand && imgStand != null)
        {
            // Only one of the two transitions runs: the stand image for stand cards, the
            // background still otherwise.
            TransitionImageEffect.HideOut(imgStand.targetTexture, null, 3f, 0.25f, 0.5f);
        }

        // 背景ビリ
        if (!cardFullInfo.isStand && imgBGStill != null)
        {
            TransitionImageEffect.HideOut(imgBGStill.targetTexture, null, 2f, 0.25f, 0.5f);
        }

        // パーティクル処理
        if (particles != null)
        {
            // rarityId is treated as 1-based: rarityId 1 uses particles[0] and rarityId 3 uses
            // particles[2]. The check below requires rarityId to be no larger than the array
            // length.
            int idx = cardFullInfo.displayCard.rarityId; // カードレアリティをそのままindexに使用
            // AwakeからEmitterして表示される場合があるのでオフ
            for (int i = 0; i < particles.Length; ++i)
            {
                // Every particle object is turned off first, so only the one for this rarity ends
                // up active.
                UtilComponent.SetActive(particles[i].transform, false);
            }

            // 使用
            if (particles != null && particles.Length >= idx)
            {
                UtilComponent.SetActive(particles[idx - 1].transform, true);

                // 一旦停止してから再生する
                particles[idx - 1].Stop();
                // Stopping before playing restarts the effect from its beginning even if it was
                // already running.
                particles[idx - 1].Play();
            }
        }
    }
}
