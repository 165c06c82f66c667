/*
 * Base class for minigame avatar managers that places character avatars at scene slots and tracks
 * which of them have entered. SetCharaInfo resets the card and slot lists. It then creates one
 * avatar for each distinct deck character, plus the support character if that character is not
 * already present, each at the animCardArray slot given by its creation order. GetEntryIndex moves
 * random slots from standbyIndexes to entryIndexes for the subclass Entry logic, and
 * SetAvatarSmile acts only on slots that have entered.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ミニゲームのAvatarManagerの基底クラス
/// </summary>
public abstract class MiniGameAvatarManagerBase : MonoBehaviour
{
    /// <summary>カードの立つ位置</summary>
    [SerializeField] protected Transform[] animCardArray;
    [Space]
    /// <summary>表示順の一番後ろ</summary>
    [SerializeField] private int baseDrawOrder;

    /// <summary>キャラのシーン管理実体</summary>
	protected List<AvatarModelRoot> avatarModelRootList = new List<AvatarModelRoot>();
    /// <summary>ミニゲームに参加しているキャラたち</summary>
	protected List<UserCardData> cards = new List<UserCardData>();
    /// <summary>登場していない子の数</summary>
	protected List<int> standbyIndexes = new List<int>();
    /// <summary>登場して待機している子の数</summary>
    protected List<int> entryIndexes = new List<int>();

    /// <summary>笑顔にさせる</summary>
    public void SetAvatarSmile()
    {
		// entryIndexes holds slot numbers, which are used here as positions in
		// avatarModelRootList.
		for (int i = 0, length = entryIndexes.Count; i < length; i++)
        {
			AvatarModelRoot obj = avatarModelRootList[entryIndexes[i]];
            obj.SetEmotion(DEFINE_APP.AVATAR.EMOTION.SMILE, 4f);
        }
    }

    /// <summary>
    /// セット処理
    /// </summary>
    public abstract void Entry(int comboCount, Dictionary<int,Dictionary<string, List<MstCharaVoiceData>>> voices);

    public abstract void Exit();

    /// <summary>
    /// 使用するキャラクターをセットする
    /// </summary>
    public void SetCharaInfo(List<UserCardData> myDeckCardList, UserCardData supportCard)
    {
		List<int> charaIds			= new List<int>();
		int equipCharaCount         = 0;
		cards.Clear();
		standbyIndexes.Clear();
		entryIndexes.Clear();
		for (int i = 0; i < myDeckCardList.Count; i++) {
			// Repeated characters are skipped: deck charaIds 3, 3, 7 give avatars in slots 0 and
			// 1, and cards keeps the first card of each character.
			if (charaIds.Contains(myDeckCardList[i].charaId)) continue;
			CreateAvatar(equipCharaCount, myDeckCardList[i].charaId, false);
			equipCharaCount++;
            charaIds.Add(myDeckCardList[i].charaId);
			cards.Add(myDeckCardList[i]);
		}
		// サポート相手のキャラが編成にいない場合は新規にアバター作成
		if (!charaIds.Contains(supportCard.charaId)) {
			// The support avatar takes the next slot, but equipCharaCount is not advanced, so that
			// slot never enters standbyIndexes and GetEntryIndex never returns it.
			CreateAvatar(equipCharaCount, supportCard.charaId, true);
			cards.Add(supportCard);
		}
		for (int i = 0; i < equipCharaCount; i++) {
			standbyIndexes.Add(i);
		}
    }

    protected void CreateAvatar(int index, int charaId, bool isSupport)
    {
        int costumeCardId;
        // ユーザーキャラのキャラを使用する場合はユーザーキャラの共通センリョクボーナスのコスID, それ以外は初期コストューム
        if (Cache.user.chara.ContainsKey(charaId) && !isSupport) {
            costumeCardId = Cache.user.chara[charaId].costumeId;
        } else {
            costumeCardId = DEFINE_APP.AVATAR.GetCostumeId (charaId, 1);
        }

        DEFINE_APP.AVATAR.DIRECTION direction = GetAvatarDirection(index);
        // Draw order drops by 40 per slot, starting at baseDrawOrder - 41: with a base of 1000,
        // slot 0 gets 959 and slot 1 gets 919, so later slots draw behind earlier ones.
        AvatarModelRoot avatarModel = AvatarSimpleGenerator.Get(
                costumeCardId,
                this.animCardArray[index].transform,
                new AvatarModelRoot.Option(direction, 3u),
				DEFINE_APP.LAYERS.DEFAULT,
				DEFINE_APP.SORTING_LAYERS.Default.ToString(),
				this.baseDrawOrder - 1 - ((index+1)*40));
        avatarModel.SetAnimation( new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL) );
        avatarModelRootList.Add(avatarModel);
    }

    protected virtual DEFINE_APP.AVATAR.DIRECTION GetAvatarDirection(int index)
    {
        var direction = DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT;
                                
		// animCardArrayのx座標がマイナスの場合は、右向きに変更
        if (this.animCardArray[index].position.x < 0) {
            direction = DEFINE_APP.AVATAR.DIRECTION.RIGHT_FRONT;
        }

        return direction;
    }

    /// <summary>
    /// セット処理に必要な,着替えた子が表示される位置Indexを取得する処理
    /// </summary>
    protected int GetEntryIndex()
    {
        // The result stays -1 once no standby slots remain.
        var index = -1;

        // 指定のキャラがいる場合
        if (standbyIndexes.Count >= 1)
        {
            // Random.Range with int arguments excludes the max, so any of the remaining standby
            // entries can be picked.
            int _index = UnityEngine.Random.Range(0, standbyIndexes.Count);
            index = standbyIndexes[_index];
            standbyIndexes.RemoveAt(_index);
            entryIndexes.Add(index);
        }

        return index;
    }
}
