/*
 * Derives the display flags and image names for one card from its master data and illustration
 * type. Init computes everything once, so callers and the view only read the properties
 * afterwards. Both constructors go through Init, and the user-card constructor casts its stored
 * illustType int to the enum. AddPreload queues the derived image names on a ResourceDownLoad
 * before the view loads them by name.
 */
using UnityEngine;

/// <summary>
/// カード全てのフルカードデータ
/// </summary>
public class CardFullDisplayInfo
{
    /// <summary>
    /// ユーザーカードデータで初期化
    /// </summary>
    public CardFullDisplayInfo(UserCardData displayCard)
    {
        Init(displayCard.mstCardData, (DEFINE_APP.CARD.ILLUST_TYPE)displayCard.illustType);
    }

    /// <summary>
    /// MstCardDataで初期化
    /// </summary>
    public CardFullDisplayInfo(MstCardData mstDisplayCard, DEFINE_APP.CARD.ILLUST_TYPE illustType)
    {
        Init(mstDisplayCard, illustType);
    }

    #region read only
    public MstCardData displayCard { get; private set; } // 表示カード
    public DEFINE_APP.CARD.ILLUST_TYPE illustType { get; private set; }
    public bool isStand { get; private set; } // スタンド演出使用のカードか
    public bool isParticleDown { get; private set; } // 楽屋/アイテム獲得フォーカス演出 下側パーティクルの表示
    public bool isParticleFlash { get; private set; } // ゲットインフォーカス演出 カードの下のパーティクル生成
    public string imageNameBgStill { get; private set; }
    public string imageNameStand { get; private set; }
    #endregion

    /// <summary>
    /// カードのフルデータの初期化
    /// </summary>
    void Init(MstCardData mstDisplayCard, DEFINE_APP.CARD.ILLUST_TYPE illustType)
    {
        displayCard = mstDisplayCard;
        this.illustType = illustType;

        // カードのレアリティを取得
        DEFINE_APP.CARD.RARITY rarity = (DEFINE_APP.CARD.RARITY)mstDisplayCard.rarityId;
        // Rarities at or above SR skip the stand image and the lower particles. For example, any
        // rarity below SR sets both isStand and isParticleDown to true.
        bool isExist = (int)rarity >= (int)DEFINE_APP.CARD.RARITY.SR;

        isParticleDown = !isExist;
        isStand = !isExist; // 星3以下の場合、立ち絵を使用する

        // Only rarity N turns off the flash particles; every other rarity turns them on.
        isParticleFlash = (rarity != DEFINE_APP.CARD.RARITY.N);

        // 背景画像名を取得
        imageNameBgStill = GameImageView.GetCardImageName(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STILL, mstDisplayCard, (int)illustType);
        // The stand image name is filled only for stand cards, so for SR and above it stays unset.
        if (isStand)
        {
            // 立ち絵画像名を取得
            imageNameStand = GameImageView.GetCardImageName(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND, mstDisplayCard, (int)illustType);
        }
    }

    /// <summary>
    /// DL用の画像を追加
    /// </summary>
    /// <param name="dl"></param>
    public void AddPreload(ResourceDownLoad dl)
    {
        dl.AddImage(imageNameBgStill);
        dl.AddImage(imageNameStand);
    }
}
