/*
 * Runs the room sales result modal. ViewActionWillAppear spawns one RoomSalesModalAvatar per
 * resident avatar and starts Open. Open waits for the avatars to enter, rolls random numbers on
 * the counter, and fixes the total's digits from the right. It then plays the result animation and
 * shows the tap prompt. The next button sets isSkip, which cuts the remaining waits short; once
 * isEndedEffect is set, a press starts Close instead. Close sends the avatars out, fades the
 * counter, calls onEnded and hides the modal.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <remarks>
/// ルーム売上演出のモーダル。
/// </remarks>
public class RoomSalesModalController : ModalController {
    [SerializeField]
    private Animator effectAnimator = default;

    [SerializeField]
	private EarningsCounter counter = default;

	[SerializeField]
	private Transform avatarParent = default;

	[SerializeField]
	private RoomSalesEffect salesEffect = default;

	[SerializeField]
	private GameObject tapScreenObject = default;

	[SerializeField]
	private ButtonComponent nextButton = default;

	/// <summary>
	/// One entry per resident avatar, in the same order as the cached avatar data.
	/// </summary>
	private RoomSalesModalAvatar[] avatars = default;

	/// <summary>演出のスキップ</summary>
	private bool isSkip = default;
	/// <summary>演出終了</summary>
	private bool isEndedEffect = default;

	private int totalSales = default;

	private System.Action onEnded = default;


	#region イベント

	protected override void ViewActionInstantiate() {
		//Back ボタン抑止
		this.SetIgnoreOnBackCallback(true);

		// Both flags are reset so a reused modal starts a fresh sequence.
		this.isSkip = false;
		this.isEndedEffect = false;

		this.nextButton.BtnInit(() => {
			this.isSkip = true;
			if (this.isEndedEffect) {
				this.StartCoroutine(this.Close());
			}
		});

		//Back ボタン抑止
		this.SetIgnoreOnBackCallback(true);

		var option = this.GetOption<RoomSalesModalDisplayOption>();
		this.totalSales = option.totalSales;
		this.onEnded = option.onEnded;

		// 受領ボタンは最初は非表示
		UtilComponent.SetActive(this.tapScreenObject, false);

		base.ViewActionInstantiate();
	}

	protected override void ViewActionWillAppear() {
		// 常設ルームキャラの取得
		var dataArray = Cache.user.room.GetMainRoomAvatarData();

		// With no avatar data the array is empty, and Open treats the entry as already finished.
		this.avatars = new RoomSalesModalAvatar[dataArray.Count];
		// 常設ルームキャラの生成
		for (var i = 0; i < dataArray.Count; i++) {
			var avatar = PrefabBehaviour.Load<RoomSalesModalAvatar>("Prefabs/Parts/Room/Sales/RoomSalesModalAvatar", this.avatarParent);
			avatar.Show();
			avatar.Prepare(dataArray[i], i, dataArray.Count);
			this.avatars[i] = avatar;
		}

		this.StartCoroutine(this.Open());
		base.ViewActionWillAppear();
	}

	#endregion

	/// <summary>
	/// 看板娘の入場
	/// </summary>
	private void EntryAvatar() {
		// Both layout components are disabled before entry so that the parent layout does not
		// override the avatars' tweened localPosition. Either component may be absent, hence the
		// null checks.
		var layouts = new List<Behaviour>() {
			this.avatarParent.GetComponent<ContentSizeFitter>(),
			this.avatarParent.GetComponent<HorizontalLayoutGroup>()
		};
		for (var i = 0; i < layouts.Count; i++) {
			if (layouts[i] != null) {
				layouts[i].enabled = false;
			}
		}

		for (var i = 0; i < this.avatars.Length; i++) {
			this.avatars[i].Entry();
		}
	}

	/// <summary>
	/// 看板娘の退場
	/// </summary>
	private void ExitAvatar() {
		for (var i = 0; i < this.avatars.Length; i++) {
			this.avatars[i].Exit();
		}
	}

	#region 演出制御

	private IEnumerator Open() {
		yield return null;
		this.EntryAvatar();

		// 看板娘入場終了待ち
		var isAvatarEntryEnded = this.avatars.Length <= 0;
		while (!isAvatarEntryEnded && !this.isSkip) {
			yield return null;

			isAvatarEntryEnded = true;
			for (var i = 0; i < this.avatars.Length; i++) {
				isAvatarEntryEnded &= !this.avatars[i].isEntryOrExit;
			}
		}

		yield return null;

		if (this.isSkip) {
			for (var i = 0; i < this.avatars.Length; i++) {
				this.avatars[i].SkipEntry();
			}
		}

		// 売上演出を開始
		string salesText = this.totalSales.ToString();
		var startTime = Time.realtimeSinceStartup;

		// For a total of 4821 (four digits), min becomes 1000 and max 9999, so the rolling numbers
		// keep the total's width. Random.Range with ints excludes max, so the top value drawn is
		// 9998.
		var minDisplaySales = 1;
		var maxDisplaySales = 1;
		// 数の文字の桁が最終値とと同じ数字が不規則に変動
		for (var i = 0; i < salesText.Length - 1; i++) {
			minDisplaySales *= 10;
		}
		maxDisplaySales = (minDisplaySales * 10) - 1;

		// ガラガラの回っている音
		AppMgrs.audio.PlaySe("se_main_roll");

		float rollTime = 3.3f;

		// ルーレット開始。適当な数字が表示されているうちは
		while (Time.realtimeSinceStartup - startTime < 1f && !isSkip) {
			string displaySalesText = UnityEngine.Random.Range(minDisplaySales, maxDisplaySales).ToString();
			this.counter.Set(int.Parse(displaySalesText), "G");

			yield return null;
		}

		int confirmDigit = 0;
		// The 3.3 s roll minus the first second is split over the digits. For 4 digits,
		// displayInterval = 2.3 / 4 = 0.575 s, and confirmDigit is measured from startTime.
		float displayInterval = (rollTime - 1f) / salesText.Length;
		bool isExecuteResultAnimation = false;
		while (confirmDigit <= salesText.Length && !isSkip) {
			confirmDigit = (int)((Time.realtimeSinceStartup - startTime)/displayInterval);

			string displaySalesText = UnityEngine.Random.Range(minDisplaySales, maxDisplaySales).ToString();

			// 桁の決定

			// 最後はデータの売上金額表示
			if (confirmDigit > salesText.Length) {
				displaySalesText = salesText;
			} 
			else if (confirmDigit > 0) {
				// 新規で末尾の数字を桁分残す
				displaySalesText = displaySalesText.Substring(0, displaySalesText.Length - confirmDigit + 1);
				// 桁の決定した最終結果を末尾に足す
				displaySalesText = displaySalesText + salesText.Substring(salesText.Length - confirmDigit + 1);
			}

			this.counter.Set(int.Parse(displaySalesText), "G");

			// 全桁確定時点で結果表示に切り替え
			if (confirmDigit > salesText.Length - 1 && !isExecuteResultAnimation)
			{
				isExecuteResultAnimation = true;
				this.effectAnimator.SetTrigger("result");
			}

			yield return null;
		}

		// スキップの場合表示を最終に切り替える
		if (isSkip)
		{
			// A skip jumps straight to the final total and swaps the rolling sound for the end
			// sound.
			this.counter.Set(this.totalSales, "G");
            this.effectAnimator.SetTrigger("result");
            AppMgrs.audio.StopSe();
            AppMgrs.audio.PlaySe("se_main_roll_end");
        }

        // エンドを演出の開始
        yield return new WaitForSeconds(0.1F);
		for (var i = 0; i < this.avatars.Length; i++) {
			this.avatars[i].SetAchievementAnimation();
		}

		// Without a skip, the tap prompt appears one second later.
		if (!isSkip) {
			yield return new WaitForSeconds(1.0F);
		}
		UtilComponent.SetActive(this.tapScreenObject, true);
		yield return new WaitForSeconds(0.5F);

		// Only from here does the next button start Close instead of just setting isSkip.
		this.isEndedEffect = true;
	}

	/// <summary>
	/// 完全に閉じる
	/// </summary>
	/// <returns></returns>
	private IEnumerator Close() {
		// 受領ボタンを非表示に
		UtilComponent.SetActive(this.nextButton, false);

		// 看板娘退場
		this.ExitAvatar();

		this.salesEffect.StopParticle();

		float fadeTime = 0.2F;
		// Tweens the counter's alpha from 1 to 0 over fadeTime. The wait below matches it, so
		// onEnded runs after the fade.
		DOTween.To(
			() => { return 1F; },
			alpha => { this.counter.alpha = alpha; },
			0F,
			fadeTime
		);
		yield return new WaitForSeconds(fadeTime);

		// onEnded may be null when the caller passed none.
		if (this.onEnded != null) {
			this.onEnded();
		}

		this.HideModal();
	}

    #endregion
}
