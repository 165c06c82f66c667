/*
 * Shows a character's trust rank-up. Prep collects the character's trust voices, downloads their
 * sound data and then loads the avatar. base.ViewActionPrep is called only inside the avatar-ready
 * callback, so preparation ends after both the download and the avatar load. Instantiate shows the
 * unlocked-content messages, the gauge and the Next button, and plays the rank-up sound effect.
 * Next hides the modal and then runs the option's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UserCharaTrustRankUpModalController : ModalController
{
	[SerializeField]
	private Text txtReleasedMessage;

	[SerializeField]
	private ButtonComponent nextButton;

	[SerializeField]
	private Transform trAvatarParent;

	[SerializeField]
	private CharaTrustGaugeComponent trustGauge;

	private UserCharaTrustRankUpModalDisplayOption mdo;

	private AvatarModelRoot avatar;

	/// <summary>
	/// Filled by GetAvailable during prep and read later by PlayTrustVoice.
	/// </summary>
	private Dictionary<int, Dictionary<string, List<MstCharaVoiceData> > > trustRankUpVoices = new Dictionary<int, Dictionary<string, List<MstCharaVoiceData> > >();

	protected override void ViewActionPrep()
	{
		this.mdo = base.GetOption<UserCharaTrustRankUpModalDisplayOption> ();

		// 絆ランクUp時のボイスロード
		List<string> voiceList = new List<string> ();
		// Fills voiceList with the sound files to download and stores the voice data for this
		// character.
		AppMgrs.voice.GetAvailable (
			new int[]{ this.mdo.notice.charaId },
			"trust",
			ref voiceList,
			ref this.trustRankUpVoices,
			true
		);

		// Creates the avatar only after the download finishes.
		ResourceDownLoad dlKeeper = new ResourceDownLoad ((accessKeeper) => {
			this.CreateAvatar (this.mdo.notice.charaId);
		});

		dlKeeper.AddAcb (voiceList.ToArray (), AppCriAtom.BIND_TYPE.TEMP, true);
        AppMgrs.access.AccessKeeperSet(dlKeeper, DEFINE_APP.ACCESS.LOADER_TYPE.Normal, false);
	}

	protected override void ViewActionInstantiate()
	{
		UtilComponent.SetLabel (this.txtReleasedMessage, this.mdo.notice.releasedMessage);

		// The gauge is optional in the prefab.
		if (this.trustGauge != null) {
			this.trustGauge.Init (Cache.user.chara [this.mdo.notice.charaId]);
		}

		this.nextButton.BtnInit (this.OnNext);

		// The back action is ignored, so only the Next button closes the modal.
		SetIgnoreOnBackCallback (true);

		AppMgrs.audio.PlaySe ("se_trust", null, Cache.CACHE_TYPE.PANEL);

		base.ViewActionInstantiate ();
	}

	/// <summary>
	/// アバターを生成する.
	/// </summary>
	/// <param name="charaId">Chara identifier.</param>
	private void CreateAvatar(int charaId)
	{
		// If the user has no entry for the character, no avatar is loaded and base.ViewActionPrep
		// is not reached.
		if (Cache.user.chara.ContainsKey (charaId)) {
			int costumeId = Cache.user.chara [charaId].costumeId;
			RoomResourcesPreload.instance.SetAvatar (costumeId, () => {
				this.avatar = PrefabBehaviour.Load<AvatarModelRoot> ("Prefabs/Parts/Avatar/AvatarModelRoot", this.trAvatarParent, true);
				this.avatar.Show ();
				this.avatar.Prepare (costumeId);
				UtilComponent.SetLayer (this.avatar.gameObject, DEFINE_APP.LAYERS.UI);
				this.avatar.SetSortingLayer (DEFINE_APP.SORTING_LAYERS.SystemModal.ToString ());
				this.avatar.SetDrawOrder (51);
				this.avatar.SetDirection (DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT);
                base.ViewActionPrep ();
			}, true);
		}
	}
		
	/// <summary>
	/// アバターのアニメション再生
	/// go fromで再生されるアニメーション
	/// </summary>
	public void PlayAvatarAnimation()
	{
		AvatarAnimationUnit unit = new AvatarAnimationUnit (DEFINE_APP.AVATAR.ANIMATION.RANK_UP);
		unit.isLoop = false;
		// Plays the rank-up animation once, then switches to the neutral animation.
		unit.onAnimationEnded += () => {
			this.avatar.SetAnimation (new AvatarAnimationUnit (DEFINE_APP.AVATAR.ANIMATION.NEUTRAL));
		};
		this.avatar.SetAnimation (unit);
	}

	/// <summary>
	/// 絆ランクUp時のボイス再生.
	/// </summary>
	public void PlayTrustVoice()
	{
		UserCharaData userChara = Cache.user.chara [mdo.notice.charaId];
		// The voice is chosen by the character's current trust rank, which is already the raised
		// value.
		List<MstCharaVoiceData> list = AppMgrs.voice.GetTrustVoice (
			userChara.charaId,
			userChara.trustRank,
			this.trustRankUpVoices
		);

		MstCharaVoiceData randomData = AppMgrs.voice.Random (list);
		// Nothing plays when no voice matches.
		if (randomData != null) {
			AppMgrs.audio.PlayVoice (randomData.cueName, null, Cache.CACHE_TYPE.PANEL);
		}

	}

	private void OnNext()
	{
		// If there is no callback, Next does nothing and the modal stays open.
		if (this.mdo.callback != null) {
			this.mdo.HideModal (delegate() {
				this.mdo.callback (this.mdo);
			});
		}
	}
}
