/*
 * Animates one resident avatar inside the sales modal. Prepare waits a frame, records an
 * off-screen stand-by position with a matching entry trigger, and loads the avatar model hidden.
 * Entry moves the object from stand-by back to where it stood. isEntryOrExit stays true until that
 * move ends or SkipEntry forces the end state. Exit slides the object toward twice the stand-by
 * position. The controller polls isEntryOrExit to learn when every avatar has arrived.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

/// <remarks>
/// ルーム売上演出中の看板娘表示クラス。
/// </remarks>
public class RoomSalesModalAvatar : PrefabBehaviour {
	//////// 定数 ////////
	private const DEFINE_APP.AVATAR.DIRECTION directionLeft = DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT;
	private const DEFINE_APP.AVATAR.DIRECTION directionRight = DEFINE_APP.AVATAR.DIRECTION.RIGHT_FRONT;
	/// <summary>
	/// Duration in seconds of both the entry and the exit move tweens.
	/// </summary>
	private const float animInterval = 0.2f;

	//////// プロパティ ////////
	public bool isEntryOrExit { get; private set; } = false;
	//////// SerializeField ////////
	[SerializeField]
	private Transform root = default;
	[SerializeField]
	private Animator avatarAnimator = default;

	//////// 変数 ////////
	AvatarModelRoot avatar = default;

	private Vector3 standByPosition = default;
	private Vector3 entryPosition = default;

	/// <summary>
	/// Animator trigger name chosen in StandBy to match the side the avatar enters from.
	/// </summary>
	private string entryTrigger = default;

	private Coroutine entryCoroutine = default;
	/// <summary>
	/// The running coroutine and tween are kept so SkipEntry can stop them midway.
	/// </summary>
	private DG.Tweening.Tweener entryTweener = default;

	#region 看板娘の制御

	/// <summary>
	/// 看板娘準備
	/// </summary>
	/// <param name="avatarData">看板娘データ</param>
	/// <param name="index">自分のインデックス</param>
	/// <param name="avatarCount">看板娘の総数</param>
	public void Prepare(AvatarData avatarData, int index, int avatarCount) {
		this.StartCoroutine(this.LatePrepare(avatarData, index, avatarCount));
	}

	private IEnumerator LatePrepare(AvatarData avatarData, int index, int avatarCount) {
		// StandBy copies localPosition, so setup waits one frame, giving the parent's layout a
		// frame to place this object first.
		yield return null;

		// サイズの調整
		this.transform.SetLocalScale(1.05f, 1.05f, 1f);

		// 生成場所の決定
		this.StandBy(index, avatarCount);

		// 看板娘の生成
		var direction = this.GetDirection(index, avatarCount);
		this.avatar = PrefabBehaviour.Load<AvatarModelRoot>("Prefabs/Parts/Avatar/AvatarModelRoot", this.root);
		this.avatar.Show();
		this.avatar.Prepare(avatarData.costumeId, new AvatarModelRoot.Option(direction));
		UtilComponent.SetLayer(this.avatar.gameObject, DEFINE_APP.LAYERS.UI);
		this.avatar.SetSortingLayer(DEFINE_APP.SORTING_LAYERS.Modal.ToString());
		// Draw orders step by 40 from 41 (index 0 gets 41, index 2 gets 121), so higher indices
		// draw above lower ones.
		this.avatar.SetDrawOrder(41 + index * 40);
		// The model stays hidden until PlayEntry activates it.
		UtilComponent.SetActive(this.avatar, false);
		this.isEntryOrExit = false;
	}

	/// <summary>
	/// 看板娘の向きを取得
	/// </summary>
	/// <param name="index">自分のインデックス</param>
	/// <param name="avatarCount">看板娘の総数</param>
	/// <returns>看板娘の向き</returns>
	private DEFINE_APP.AVATAR.DIRECTION GetDirection(int index, int avatarCount) {
		// Avatars in the right half face left. With 5 avatars, (5+1)/2 = 3, so indices 3 and 4 get
		// LEFT_FRONT and 0 to 2 get RIGHT_FRONT. With 4, indices 2 and 3 face left.
		var direction = index >= (avatarCount + 1) / 2
						? RoomSalesModalAvatar.directionLeft
						: RoomSalesModalAvatar.directionRight;
		return direction;
	}

	/// <summary>
	/// 看板娘の生成位置と入場アニメの調整
	/// </summary>
	/// <param name="index">看板娘のインデックス</param>
	/// <param name="avatarCount">看板娘の数</param>
	private void StandBy(int index, int avatarCount) {
		Vector2 halfScreenCurrentSize = AppMgrs.screen.currentSize * 0.5f;

		this.standByPosition = this.transform.localPosition;
		// With three or fewer avatars, all of them enter from below. With four or more, only the
		// first and last enter from the screen edges, at half the current screen width. Only one
		// axis is replaced; the other keeps the original coordinate.
		if (avatarCount < 4) {
			// 看板娘が3以下
			this.standByPosition.y = -240F;
			this.entryTrigger = "entry_from_under";
		}
		else {
			if (index == 0) {
				// 左側から開始
				this.standByPosition.x = -halfScreenCurrentSize.x;
				this.entryTrigger = "entry_from_left";
			}
			else if (index == avatarCount - 1) {
				// 右側から開始
				this.standByPosition.x = halfScreenCurrentSize.x;
				this.entryTrigger = "entry_from_right";
			}
			else {
				// 下側から開始
				this.standByPosition.y = -240F;
				this.entryTrigger = "entry_from_under";
			}
		}
	}

	#endregion



	/// <summary>
	/// 達成アニメーション開始
	/// </summary>
	public void SetAchievementAnimation() {
		var unit = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.ACHIEVEMENT);
		unit.isLoop = true;
		unit.isPlayImmediate = true;
		this.avatar.SetAnimation(unit);
	}

	/// <summary>
	/// 入場アニメ開始
	/// </summary>
	public void Entry() {
		this.isEntryOrExit = true;
		this.entryPosition = this.transform.localPosition;
		// Cleared so that a SkipEntry before PlayEntry creates the new tween does not kill one
		// left over from an earlier entry.
		this.entryTweener = null;
		this.entryCoroutine = this.StartCoroutine(this.PlayEntry());
	}

	/// <summary>
	/// アニメーションスキップ
	/// </summary>
	public void SkipEntry() {
		if(this.entryCoroutine != null) {
			this.StopCoroutine(this.entryCoroutine);
		}
		if(this.entryTweener != null) {
			this.entryTweener.Kill();
		}

		// Nothing is forced when no move is running. A skipped entry keeps its current animation,
		// because OnEntryEnded(true) does not switch to WAITING.
		if (isEntryOrExit) {
			UtilComponent.SetActive(this.avatar, true);
			this.OnEntryEnded(true);
		}
	}

	public IEnumerator PlayEntry() {
		// A random delay of 0 to 0.3 s staggers the avatars so they do not arrive in step.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0F, 0.3F));
		UtilComponent.SetActive(this.avatar, true);

		var unit = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL);
		unit.isLoop = true;
		this.avatar.SetAnimation(unit);

		// The object jumps to stand-by, the entry animation is triggered, and after a 0.7 s delay
		// it tweens back over 0.2 s.
		this.transform.localPosition = this.standByPosition;
		this.avatarAnimator.SetTrigger(this.entryTrigger);
		this.entryTweener = this.gameObject.transform.DOLocalMove(this.entryPosition, RoomSalesModalAvatar.animInterval)
					.SetDelay(0.7F)
					.SetEase(Ease.Linear)
					.OnComplete(() => {
						this.OnEntryEnded(false);
					});
	}

	private void OnEntryEnded(bool isSkip) {
		// かくつく可能性があるので最後に座標を調整
		this.gameObject.transform.localPosition = this.entryPosition;

		if (!isSkip) {
			var unit = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.WAITING);
			unit.isLoop = true;
			this.avatar.SetAnimation(unit);
		}

		this.entryTweener = null;
		this.entryCoroutine = null;
		this.isEntryOrExit = false;
	}

	/// <summary>
	/// 退場アニメ開始
	/// </summary>
	public void Exit() {
		this.isEntryOrExit = true;
		this.StartCoroutine(this.PlayExit());
	}

	public IEnumerator PlayExit() {
		yield return new WaitForSeconds(UnityEngine.Random.Range(0F, 0.1F));
		this.avatarAnimator.Stop();
		// Targets double the stand-by vector, for example y -240 becomes -480 and an x of 100
		// becomes 200.
		this.gameObject.transform.DOLocalMove(this.standByPosition * 2F, RoomSalesModalAvatar.animInterval)
					.SetEase(Ease.Linear)
					.OnComplete(() => {
						this.OnExitEnded();
					});
	}

	private void OnExitEnded() {
		// Only clears the flag; the object and the avatar model remain in place.
		this.isEntryOrExit = false;
	}
}
