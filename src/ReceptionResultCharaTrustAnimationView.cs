/*
 * Shows one character's trust result after a reception: name, avatar, gained exp, the rank number
 * and a gauge that fills once for every rank crossed. Init stores the data, lays out the starting
 * state through Standby and starts the avatar load. Animation then chains gauge runs through
 * AnimationEnd until every crossed rank has been shown. GaugeAnimationEnd and the public
 * AnimationAllEnd put the gauges and rank at their final values, set FINISH and report isRankUp to
 * the callback given to Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReceptionResultCharaTrustAnimationView : PrefabBehaviour
{
	// モデル表示関連
	[SerializeField]
	private Text txtCharaName;

	[SerializeField]
	private Transform trAvatar;

	
	[SerializeField]
	private Text txtTrustExp;

	// 送られた親密度情報
	private CharaTrustAnimationInfo charaTrustAnimationInfo;

	// 送る親密度ハートのパーティクル
	[SerializeField]
	private ParticleSystem heartParticle;

	// 演出状態
	public enum Status
	{
		STANDBY,
		PLAYING,
		FINISH,
	}

	/// <summary>
	/// STANDBY after Init, PLAYING from Animation, FINISH once AnimationAllEnd runs.
	/// </summary>
	public Status status { get; private set; }

	// 親密度ゲージ周り
	[HeaderAttribute("親密度ゲージ周り")]
	[SerializeField]
	private GaugeComponent defaultGauge;
	[SerializeField]
	private GaugeComponent animationGauge;
	[SerializeField]
	private SpriteAtlasUV sprHeartNormal;
	[SerializeField]
	private SpriteAtlasUV sprHeartRankUp;
	[SerializeField]
	private Sprite[] sprRankUpArray;
	[SerializeField]
	private Sprite[] sprRankNormalArray;
	[SerializeField]
	private SpriteAtlasUV sprRankHandredUnit;
	[SerializeField]
	private SpriteAtlasUV sprRankTenUnit;
	[SerializeField]
	private SpriteAtlasUV sprRankOneUnit;

	// 計算用
	private float startPos;
	/// <summary>
	/// startPos and endPos are gauge fractions (0 to 1) of progress within the starting and the
	/// final rank, both set in Standby.
	/// </summary>
	private float endPos;
	/// <summary>
	/// Ranks crossed (afterTrustRank minus beforeTrustRank) and how many of them the gauge has
	/// passed so far.
	/// </summary>
	private int overflowMax;
	private int overflowCurrent;
    private Action<bool> callback;
    private int myIndex;
    private AvatarModelRoot avatarModelRoot;
	private Action onPlayCharaTrustUpSe;

    public void Init(int index, CharaTrustAnimationInfo info, Action<bool> callback, Action onPlayCharaTrustUpSe)
    {
        myIndex = index;

        // 送られてきた親密度情報を保管
		charaTrustAnimationInfo = info;
        this.callback = callback;
		this.onPlayCharaTrustUpSe = onPlayCharaTrustUpSe;

        status = Status.STANDBY;
        Standby();

        // 名前を更新
        UtilComponent.SetLabel(txtCharaName, Cache.mst.chara[charaTrustAnimationInfo.charaId].charaName);

        // アバターの読み込み
        RoomResourcesPreload.instance.SetAvatar(charaTrustAnimationInfo.costumeId, AvatarLoadEnd, true);
		// Gained exp with a plus sign: 120 before and 150 after shows "+30".
		var v = charaTrustAnimationInfo.afterTrustExp - charaTrustAnimationInfo.beforeTrustExp;
        UtilComponent.SetLabel(txtTrustExp, string.Format("+{0}", v));
	}

	/// <summary>
	/// Called once the costume is loaded; avatarModelRoot stays unset until then, and
	/// GaugeAnimationEnd uses it on a rank-up.
	/// </summary>
	private void AvatarLoadEnd()
	{
		// アバター表示
		this.avatarModelRoot = PrefabBehaviour.Load<AvatarModelRoot>("Prefabs/Parts/Avatar/AvatarModelRoot", this.trAvatar);
		avatarModelRoot.Show();
		avatarModelRoot.Prepare(charaTrustAnimationInfo.costumeId, new AvatarModelRoot.Option(DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT));
		UtilComponent.SetLayer(avatarModelRoot.gameObject, DEFINE_APP.LAYERS.UI);
		avatarModelRoot.SetSortingLayer(DEFINE_APP.SORTING_LAYERS.MainFree.ToString());
		// Draw order is spaced 40 per view, so index 0 gets 1 and index 2 gets 81.
		avatarModelRoot.SetDrawOrder(40 * this.myIndex + 1);
		var unit = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL);
		unit.isLoop = true;
		avatarModelRoot.SetAnimation(unit);
	}

    // スライダーの初期値を親密度情報に沿った状態で表示を行う
    private void Standby()
    {
		// Exp threshold of the starting rank, taken as 0 for rank 1. With thresholds of 100 for
		// rank 2 and 300 for rank 3, rank 2 at 150 exp gives startPos (150-100)/(300-100) = 0.25.
		int baseTrustExp = charaTrustAnimationInfo.beforeTrustRank.Equals(1) == false ? Cache.mst.charaTrustRank[charaTrustAnimationInfo.charaId][charaTrustAnimationInfo.beforeTrustRank].trustExp : 0;
        int middleTrustExp = charaTrustAnimationInfo.beforeTrustExp;
        int nextRankTrustEx = 0;
        if (Cache.mst.charaTrustRank[charaTrustAnimationInfo.charaId].ContainsKey(charaTrustAnimationInfo.beforeTrustRank + 1))
        {
            nextRankTrustEx = Cache.mst.charaTrustRank[charaTrustAnimationInfo.charaId][charaTrustAnimationInfo.beforeTrustRank + 1].trustExp;
			startPos = (float)(middleTrustExp - baseTrustExp) / (float)(nextRankTrustEx - baseTrustExp);

			// Rank 2 to rank 4 gives 2, so the gauge fills twice before its last partial run.
			overflowMax = charaTrustAnimationInfo.afterTrustRank - charaTrustAnimationInfo.beforeTrustRank;
			overflowCurrent = 0;

			baseTrustExp = charaTrustAnimationInfo.afterTrustRank.Equals(1) == false ? Cache.mst.charaTrustRank[charaTrustAnimationInfo.charaId][charaTrustAnimationInfo.afterTrustRank].trustExp : 0;
			middleTrustExp = charaTrustAnimationInfo.afterTrustExp;
			if (Cache.mst.charaTrustRank[charaTrustAnimationInfo.charaId].ContainsKey(charaTrustAnimationInfo.afterTrustRank + 1))
			{
				nextRankTrustEx = Cache.mst.charaTrustRank[charaTrustAnimationInfo.charaId][charaTrustAnimationInfo.afterTrustRank + 1].trustExp;
				endPos = (float)(middleTrustExp - baseTrustExp) / (float)(nextRankTrustEx - baseTrustExp);
			}
			else
			{
				// 最終ランクの場合の演出用に
				endPos = 0;
			}
		}
		else
		{
			// With no next rank the gauge stays empty, and overflowMax and overflowCurrent are not
			// reset here.
			startPos = 0;
			endPos = 0;
		}

        // 親密度ランクの表示を行う
        UpdateDisplayTrustRank();

        // ゲージの初期値をセット（前回分と今回分）
        defaultGauge.ForceSet(startPos);
        // defaultGauge keeps the starting value during the animation; both gauges reach endPos
        // only in AnimationAllEnd.
        animationGauge.ForceSet(startPos);
    }

    // ゲージ演出開始
    public void Animation()
    {
        status = Status.PLAYING;
        // With no rank crossed the gauge runs straight to endPos; otherwise it fills to 1 first
        // and AnimationEnd takes over.
        var value = overflowMax.Equals(0) ? endPos : 1;
        animationGauge.Set(value, AnimationEnd);
    }

    // ゲージアニメーション終了
    private void AnimationEnd()
	{
		// Trace for rank 2 at 0.25 to rank 4 at 0.6: 0.25→1, then rank 3 shown and 0→1, then rank
		// 4 shown and 0→0.6, then overflowCurrent equals overflowMax and the sequence ends.
		if (overflowCurrent.Equals(overflowMax))
        {
            // ゲージ演出が全て終わった場合の挙動
            GaugeAnimationEnd();

            // ハートのパーティクルを飛ばす
			if (overflowCurrent > 1)
			{
				// Hearts burst only when two or more ranks were gained.
				heartParticle.Play();
			}
		}
        else
        {
			if (onPlayCharaTrustUpSe != null)
			{
				onPlayCharaTrustUpSe();
			}

			overflowCurrent++;

			// 親愛度ランク表示の更新
			UpdateDisplayTrustRank(charaTrustAnimationInfo.isRankUp);

			// バーアニメーションを再生
			var value = overflowMax.Equals(overflowCurrent) ? endPos : 1;
            // Each new rank restarts the gauge from empty; the last run stops at endPos instead of
            // full.
            animationGauge.ForceSet(0);
            animationGauge.Set(value, AnimationEnd);
        }
    }

    // 親密度ランク表示の更新
    private void UpdateDisplayTrustRank(bool isRankUp = false, bool isForceEnd = false)
    {
        int number = 0;
		// Starting rank plus the ranks passed so far, or afterTrustRank when forced.
		int displayNumber = charaTrustAnimationInfo.beforeTrustRank + overflowCurrent;
        if (isForceEnd)
        {
			displayNumber = charaTrustAnimationInfo.afterTrustRank;
		}

		// 百の位
		bool isHandred = displayNumber >= 100;
        // 123 splits into 1, (123-100)/10 = 2 and 3; each digit picks its sprite from the rank-up
        // or normal array by its value.
        int handred = displayNumber / 100;
        if (isHandred)
        {
            number = handred;
            UtilComponent.SetSpriteAtlasUV(sprRankHandredUnit, isRankUp ? sprRankUpArray[number].name : sprRankNormalArray[number].name);
        }

        // Leading digits are hidden: 7 shows only the ones sprite, 42 shows tens and ones.
        UtilComponent.SetActive(sprRankHandredUnit, isHandred);

		// 十の位
		bool isTen = displayNumber >= 10;
        int ten = (displayNumber - handred * 100) / 10;
        if (isTen)
        {
            number = ten;
            UtilComponent.SetSpriteAtlasUV(sprRankTenUnit, isRankUp ? sprRankUpArray[number].name : sprRankNormalArray[number].name);
        }

        UtilComponent.SetActive(sprRankTenUnit, isTen);

		// 一の位
		int one = displayNumber - (handred * 100 + ten * 10);
        number = one;
        UtilComponent.SetSpriteAtlasUV(sprRankOneUnit, isRankUp ? sprRankUpArray[number].name : sprRankNormalArray[number].name);
		UtilComponent.SetActive(sprRankOneUnit, true);
        UtilComponent.SetActive(sprHeartNormal, !isRankUp);
		UtilComponent.SetActive(sprHeartRankUp, isRankUp);
	}

    private void GaugeAnimationEnd()
    {
		// The rank-up motion plays once, then the avatar returns to the neutral motion.
		if (this.charaTrustAnimationInfo.isRankUp)
		{
			var unit = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.RANK_UP);
			unit.isLoop = false;
			unit.onAnimationEnded = () =>
			{
				this.avatarModelRoot.SetAnimation(new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL));
			};
			avatarModelRoot.SetAnimation(unit);
		}

		AnimationAllEnd();
    }

    // 親密度ランク表示の更新および、アニメーション終了をPanelに送る処理
    public void AnimationAllEnd()
    {
        // The final rank is drawn in normal style even after a rank-up.
        UpdateDisplayTrustRank(false, true);
        UtilComponent.SetActive(this.animationGauge, true);
        defaultGauge.ForceSet(endPos);
        animationGauge.ForceSet(endPos);
        status = Status.FINISH;
        // Init's callback must be set, as it is invoked directly here.
        callback(charaTrustAnimationInfo.isRankUp);
    }
}
