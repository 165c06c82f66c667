/*
 * Animates order-game avatar cards on combo events. Entry raises the card chosen by GetEntryIndex
 * with a smile and plays a combo voice. Exit lowers every entered card with a sad face and moves
 * each index back to the standby list. The two inspector heights set where cards rest and where
 * they rise to.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GMOrderAvatarManager : MiniGameAvatarManagerBase
{
	[SerializeField]
	private float standbyHeight;
	[SerializeField]
	private float entryHeight;
	
	public override void Entry(int comboCount, Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> voices)
	{
		//入場するキャラのインデックスを取得
		int entryIndex = GetEntryIndex();
		// A negative index is treated as no card entering, so no model or card animation changes.
		if (entryIndex >= 0) {
			AvatarModelRoot avatarModelRoot = avatarModelRootList [entryIndex];
			avatarModelRoot.SetEmotion ( DEFINE_APP.AVATAR.EMOTION.SMILE, 4f );

			//キャラの表示を開始
			animCardArray[entryIndex].DOLocalMoveY(entryHeight, 0.5f).SetEase(Ease.OutBack);
		}
		
		//ボイス再生に必要なので、ランダムでキャラを取得
		if (entryIndex < 0) {
			// This needs at least one entered card, since the random pick indexes entryIndexes.
			entryIndex = entryIndexes[Random.Range(0, entryIndexes.Count)];
		}

		//ボイスを再生
		GameVoiceManager.PlayComboVoice( cards[entryIndex], comboCount, voices );
	}
	
	public override void Exit()
	{
		for (int i = 0; i < entryIndexes.Count; i++) {
			//ランダムで退場するタイミングを変える
			float randomDelay = Random.Range(0f, 0.5f);
			AvatarModelRoot avatarModelRoot = avatarModelRootList [entryIndexes [i]];
			avatarModelRoot.SetEmotion ( DEFINE_APP.AVATAR.EMOTION.SAD );

			//キャラの表示を終了
			animCardArray[entryIndexes[i]].DOLocalMoveY(standbyHeight, 0.8f).SetDelay(randomDelay).SetEase(Ease.InBack);

			//afterデータが再構築されたので、エントリーしていたindexはスタンバイリストにいれて表示が混ざるのを避ける
			standbyIndexes.Add(entryIndexes[i]);
		}
		
		//エントリーリストをリセット
		entryIndexes.Clear();
	}
}
