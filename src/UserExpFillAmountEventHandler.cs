/*
 * Plays a one-shot fill of the experience gauge once StartAnimation is called.
 */
using UnityEngine;
using UnityEngine.UI;

// ユーザーステータス経験値メーター表示用スクリプト
public class UserExpFillAmountEventHandler : MonoBehaviour
{
	// 経験値ゲージ
#pragma warning disable 0649
	[SerializeField]
	private Image imgExp;
#pragma warning restore 0649

	// アニメーション開始フラグ
	private bool isAnimating = false;


	public void StartAnimation()
	{
		isAnimating = true;
	}


	// 経験値メーター表示用処理
	private void Update()
	{
		// アニメーション開始フラグが真の場合 ＝ ホーム画面から遷移した場合
		// == null ＝ 誰かが勝手に何かしらかのイベントトリガーを勝手に破棄しにきた
		if (!isAnimating || imgExp == null) { return; }

		// ゲージを上げていく
		imgExp.fillAmount += Time.deltaTime;
		// fillAmount grows by frame time, so from 0 it fills in about a second; it then resets to
		// 0 and stops.
		if (imgExp.fillAmount >= 1f)
		{
			// 1fを超えた場合、ゲージを0にしてアニメーションを終了する
			isAnimating = false;
			imgExp.fillAmount = 0f;
		}
	}
}
