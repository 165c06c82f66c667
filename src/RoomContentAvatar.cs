/*
 * Drives one character avatar in the room. Prepare builds its model, input handling, state objects
 * and balloon setup, places it on an empty floor grid, then starts it in WAIT. Each frame Update
 * runs the state object for currentState, rescales reaction particles when the room scale changes
 * and counts down timed balloons. State changes go through NextState, which may swap the requested
 * state for WAIT in select mode or for MOVE when a navigation is pending. Serifs, pooled balloon
 * indicators and the trust-up lottery share the guards isBusy, balloonIndicator and
 * isPlayStoryBalloon: any showing balloon blocks serifs, and a story balloon also cannot be
 * replaced.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RoomContentAvatar : RoomContentBase
{
	public enum STATE
	{
		NONE,
		WAIT,
		MOVE,
		HOLD,
		ACTION
	}

	/// <summary>
	/// Carries a pending voice request from PlaySerif to whoever plays it; beforeVoice keeps the
	/// last voice played so ShowSerif can pass it to the random pick.
	/// </summary>
	public class SerifInfo
	{
		public bool isPlay;

		public string actionType;

		public MstCharaVoiceData beforeVoice;

		public SerifInfo()
			: base()
		{
			Clear();
			beforeVoice = null;
		}

		/// <summary>
		/// Resets only the request, with "tweet" as the default action type; beforeVoice survives,
		/// so the previous voice is remembered across requests.
		/// </summary>
		public void Clear()
		{
			isPlay = false;
			actionType = "tweet";
		}
	}

	/// <summary>
	/// Describes an action queued for the avatar; assigning direction through the property also
	/// marks isChangeDirection.
	/// </summary>
	public class NextActionInfo
	{
		private DEFINE_APP.AVATAR.DIRECTION _direction;

		public bool isPlay;

		public bool isChangeDirection { get; private set; }

		public DEFINE_APP.AVATAR.DIRECTION direction
		{
			get
			{
				return _direction;
			}
			set
			{
				_direction = value;
				isChangeDirection = true;
			}
		}

		public string animationName;

		public DEFINE_APP.AVATAR.EMOTION emotion;

		public DEFINE_APP.ROOM.BALLOON_TYPE balloon;

		public float duration;

		public NextActionInfo()
			: base()
		{
		}

		public void Clear()
		{
			isPlay = false;
			isChangeDirection = false;
			direction = DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT;
			animationName = string.Empty;
			emotion = DEFINE_APP.AVATAR.EMOTION.NORMAL;
			balloon = DEFINE_APP.ROOM.BALLOON_TYPE.NONE;
			duration = 1f;
		}

		/// <summary>
		/// Copies direction, animation, emotion and balloon; isPlay is left as it is, and duration
		/// is set to 1 rather than taken from target.
		/// </summary>
		public void CopyFrom(NextActionInfo target)
		{
			direction = target.direction;
			animationName = target.animationName;
			emotion = target.emotion;
			balloon = target.balloon;
			duration = 1f;
		}
	}

	private RoomAvatarInputModule inputModule;

	private STATE currentState;

	/// <summary>
	/// One state object per STATE except NONE, built once in InitializeState.
	/// </summary>
	private Dictionary<STATE, RoomAvatarStateBase> stateProcess;

	private SpriteRenderer spriteRenderer;

	private RoomBalloonIndicator balloonIndicator;

	/// <summary>
	/// True only while a balloon from the timed PlayBalloon overload is showing; Update then adds
	/// frame time to balloonTimer until it passes balloonLifeTime.
	/// </summary>
	private bool isBalloonLimit;

	private float balloonTimer;

	private float balloonLifeTime;

	/// <summary>
	/// Set by PlayStoryBalloon and never cleared in this class; while true, both PlayBalloon
	/// overloads do nothing, the lottery is not enabled and OnHold leaves the balloon alone.
	/// </summary>
	private bool isPlayStoryBalloon;

	private Rigidbody2D _rigidbody2d;

	/// <summary>
	/// Cache key for currentStateProcess; comparing it with currentState means the dictionary is
	/// read only when the state changes.
	/// </summary>
	private STATE _currentState;

	private RoomAvatarStateBase _currentStateProcess;

	public AvatarModelRoot modelRoot { get; protected set; }

	public RoomAvatarNavigationInfo navigation { get; protected set; }

	public AvatarData avatarData { get; protected set; }

	public SerifInfo serif { get; protected set; }

	public NextActionInfo nextAction { get; protected set; }

	public RoomAvatarTrustUpLottery trustUpLottery { get; protected set; }

	/// <summary>
	/// Width of the draw-order band this content uses; GetFrontDrawOrder adds this plus 1 to reach
	/// the first order in front of the avatar.
	/// </summary>
	public override int drawOrderRange
	{
		get
		{
			return 40;
		}
	}

	public Rigidbody2D rigidbody2d
	{
		get
		{
			if (_rigidbody2d == null)
			{
				_rigidbody2d = base.gameObject.GetComponent<Rigidbody2D>();
			}
			return _rigidbody2d;
		}
	}

	/// <summary>
	/// Scales the shared avatar height by the character's avatarScale; with a scale of 1.5, the
	/// balloon is set 1.5 times as high.
	/// </summary>
	public override float displayHeight
	{
		get
		{
			float avatarScale = avatarData.mstChara.avatarScale;
			float result = DEFINE_APP.AVATAR.AVATAR_DISPLAY_HEIGHT * avatarScale;
			return result;
		}
	}

	public override string contentName
	{
		get
		{
			return avatarData.mstChara.charaName;
		}
	}

	/// <summary>
	/// HOLD and ACTION count as busy; while busy, NextState does not start a waiting navigation and
	/// PlaySerif refuses.
	/// </summary>
	public bool isBusy
	{
		get
		{
			bool flag = false;
			flag |= currentState == STATE.HOLD;
			return flag | (currentState == STATE.ACTION);
		}
	}

	public bool isStateWait
	{
		get
		{
			return currentState == STATE.WAIT;
		}
	}

	public bool isStateMove
	{
		get
		{
			return currentState == STATE.MOVE;
		}
	}

	public bool isStateHold
	{
		get
		{
			return currentState == STATE.HOLD;
		}
	}

	public bool isSelf
	{
		get
		{
			return context.isOwner;
		}
	}

	/// <summary>
	/// Returns null for NONE, so callers must not use it before Prepare has set a state.
	/// </summary>
	public RoomAvatarStateBase currentStateProcess
	{
		get
		{
			if (_currentState != currentState)
			{
				_currentState = currentState;
				_currentStateProcess = null;
				if (_currentState != STATE.NONE)
				{
					_currentStateProcess = stateProcess[_currentState];
				}
			}
			return _currentStateProcess;
		}
	}

	/// <summary>
	/// Removes the balloon at once instead of waiting for its hide animation, then detaches from
	/// the grid and the draw order.
	/// </summary>
	public void Destroy()
	{
		StopBalloon(true);
		LinkToGrid(false);
		if (trustUpLottery != null)
		{
			trustUpLottery.Hide();
		}
	}

	/// <summary>
	/// avatarData must be set before the base Prepare runs, because that calls SetGameObjectName,
	/// which reads it.
	/// </summary>
	public void Prepare(RoomContext context, AvatarData avatarData)
	{
		this.avatarData = avatarData;
		Prepare(context);
	}

	public override void Prepare(RoomContext context)
	{
		base.Prepare(context);
		contentType = DEFINE_APP.ROOM.CONTENT_TYPE.AVATAR;
		navigation = new RoomAvatarNavigationInfo();
		serif = new SerifInfo();
		nextAction = new NextActionInfo();
		balloonIndicator = null;
		InitializeAvatar();
		InitializeState();
		InitializeBalloon();
		// Setting WAIT first makes NextState see no change, so it skips Clear on the NONE process,
		// which is null, and only calls Start on WAIT.
		currentState = STATE.WAIT;
		NextState(STATE.WAIT);
		isPrepared = true;
	}

	/// <summary>
	/// Produces names like Avatar_&lt;costumeId&gt;_&lt;charaId&gt;_&lt;costumeNo&gt;, with 0 for
	/// costumeNo when there is no costume master, plus _Owner in the owner's room.
	/// </summary>
	public override void SetGameObjectName()
	{
		string text = "Avatar";
		text = text + "_" + avatarData.costumeId;
		text = text + "_" + avatarData.charaId;
		int value = 0;
		if (avatarData.mstCostume != null)
		{
			value = avatarData.mstCostume.costumeNo;
		}
		text = text + "_" + value;
		if (isSelf)
		{
			text += "_Owner";
		}
		base.gameObject.name = text;
	}

	private void InitializeAvatar()
	{
		// The footprint is one cell wide and deep and six cells high; UpdateRect and topHeight use
		// these values.
		base.size.depth = 1;
		base.size.width = 1;
		base.size.height = 6;
		modelRoot = PrefabBehaviour.Load<AvatarModelRoot>("Prefabs/Parts/Avatar/AvatarModelRoot", base.transform);
		modelRoot.Show();
		modelRoot.Prepare(avatarData.costumeId);
		modelRoot.SetEffectParent(context.avatarManager.effectParent);
		modelRoot.SetScale(context.displayScale.content);
		modelRoot.SetReactionParticleScale(context.roomScale);
		inputModule = base.gameObject.AddComponent<RoomAvatarInputModule>();
		inputModule.Prepare(context, this);
		// Added hidden; SetDrawOrder only keeps its sortingOrder in step with the model.
		spriteRenderer = base.gameObject.AddComponent<SpriteRenderer>();
		spriteRenderer.enabled = false;
		RoomGridFloor emptyGrid = context.gridFloorManager.GetEmptyGrid();
		Alignment(emptyGrid);
		// Alignment moves the body with Rigidbody2D.MovePosition, which takes effect on the next
		// physics step; writing localPosition puts the avatar on the grid right away.
		base.transform.localPosition = emptyGrid.GetBottom();
	}

	private void InitializeState()
	{
		stateProcess = new Dictionary<STATE, RoomAvatarStateBase>();
		stateProcess.Add(STATE.WAIT, new RoomAvatarStateWait(this, context));
		stateProcess.Add(STATE.MOVE, new RoomAvatarStateMove(this, context));
		stateProcess.Add(STATE.HOLD, new RoomAvatarStateHold(this, context));
		stateProcess.Add(STATE.ACTION, new RoomAvatarStateAction(this, context));
	}

	/// <summary>
	/// story.charaIds and story.balloonTypes are read as parallel lists, and the first index whose
	/// id matches this character picks the balloon.
	/// </summary>
	private void InitializeBalloon()
	{
		if (context.story != null)
		{
			for (int i = 0; i < context.story.charaIds.Count; i++)
			{
				if (avatarData.charaId == context.story.charaIds[i])
				{
					PlayStoryBalloon(context.story.balloonTypes[i], DEFINE_APP.ROOM.BALLOON_FORM_TYPE.CIRCLE);
					break;
				}
			}
		}
		// The component is always added so Destroy can hide it. It only runs in the owner's room,
		// outside the tutorial, with no story balloon showing, and while the character's trust is
		// below max rank.
		trustUpLottery = base.gameObject.AddComponent<RoomAvatarTrustUpLottery>();
		trustUpLottery.enabled = false;
		if (context.isOwner)
		{
			UserCharaData userCharaData = Cache.user.chara[avatarData.charaId];
			if (AppMgrs.tutorial.isTutorial)
			{
				return;
			}
			if (isPlayStoryBalloon)
			{
				return;
			}
			if (userCharaData.isTrustMaxRank())
			{
				return;
			}
			trustUpLottery.enabled = true;
			trustUpLottery.Prepare(context, this);
			// Characters listed in saveTrustUpCharaIds show their lottery straight away.
			if (RoomStaticData.saveTrustUpCharaIds.Contains(avatarData.charaId))
			{
				trustUpLottery.Appear();
			}
		}
	}

	private void Update()
	{
		if (currentState != STATE.NONE)
		{
			currentStateProcess.Update();
		}
		if (context.isChangedRoomScale)
		{
			modelRoot.SetReactionParticleScale(context.roomScale);
		}
		if (isBalloonLimit)
		{
			balloonTimer += Time.deltaTime;
			// Strictly greater: with a lifetime of 3, the balloon stops on the first frame where
			// the summed frame times exceed 3. StopBalloon also clears isBalloonLimit, so this
			// fires once.
			if (balloonTimer > balloonLifeTime)
			{
				// Non-immediate stop: the indicator goes back to the pool only after its hide
				// animation ends.
				StopBalloon(false);
			}
		}
	}

	/// <summary>
	/// Does nothing until an active grid is set. Attaching also registers with the draw order
	/// without forcing foreground; detaching removes it from both.
	/// </summary>
	public override void LinkToGrid(bool isAttach)
	{
		if (!(base.activeGrid == null))
		{
			if (isAttach)
			{
				base.activeGrid.AttachContent(this);
				context.drawOrder.Register(this, false);
			}
			else
			{
				base.activeGrid.DetachContent(this);
				context.drawOrder.Remove(this);
			}
		}
	}

	public override void UpdateRect()
	{
		// For the avatar, the draw rect is the same as the grid rect.
		RoomUtility.CreateRect(this, ref rect, cell);
		drawRect = rect;
	}

	public override void Alignment(RoomGridBase grid)
	{
		if (grid == null)
		{
			return;
		}
		// Must run before SetActiveGrid, because LinkToGrid works on activeGrid; once it is
		// replaced, only the new grid could be detached. UpdateRect then uses the cell copied from
		// the new grid.
		LinkToGrid(false);
		SetActiveGrid(grid);
		UpdateRect();
		LinkToGrid(true);
		// The grid is cast to RoomGridFloor to get its bottom point, so callers pass floor grids.
		SetPosition((grid as RoomGridFloor).GetBottom());
	}

	public override void SetDrawOrder(int baseOrder)
	{
		base.SetDrawOrder(baseOrder);
		spriteRenderer.sortingOrder = baseOrder;
		modelRoot.SetDrawOrder(baseOrder);
	}

	public void SetPosition(Vector3 pos)
	{
		SetPosition(pos.x, pos.y);
	}

	/// <summary>
	/// Keeps the current z, which SetDrawOrder derives from the draw order, and converts the
	/// room-local point to world space through roomViewOffset before moving the body.
	/// </summary>
	public void SetPosition(float x, float y)
	{
		Vector3 v = default(Vector3);
		v.x = x;
		v.y = y;
		v.z = base.transform.localPosition.z;
		v = context.roomViewOffset.TransformPoint(v);
		rigidbody2d.MovePosition(v);
	}

	public void SetAction()
	{
		if (currentState == STATE.WAIT)
		{
			NextState(STATE.ACTION);
		}
	}

	public void Navigation(Vector2 pos)
	{
		// Targets the nearest empty floor grid; a null result is ignored by the floor overload.
		Navigation(context.gridFloorManager.GetNearEmptyGrid(pos, false));
	}

	public void Navigation(RoomActionPoint actionPoint)
	{
		if (actionPoint != null)
		{
			RoomAxis cell = actionPoint.cell;
			// GetGrid takes z before x.
			Navigation(context.gridFloorManager.GetGrid(cell.z, cell.x), actionPoint);
		}
	}

	/// <summary>
	/// Stores the target. If the avatar is already moving, MOVE is restarted so the new route is
	/// used; otherwise NextState picks it up once navigation reports waiting and the avatar is not
	/// busy.
	/// </summary>
	public void Navigation(RoomGridFloor targetGrid, RoomActionPoint actionPoint = null)
	{
		if (targetGrid != null)
		{
			navigation.Set(targetGrid, actionPoint);
			if (currentState == STATE.MOVE)
			{
				NextState(STATE.MOVE);
			}
		}
	}

	/// <summary>
	/// Select mode always forces WAIT. Otherwise, leaving ACTION finishes an executing navigation,
	/// and a waiting navigation replaces the requested state with MOVE unless the avatar is busy.
	/// isBusy still reads the old state here, so a request made from HOLD or ACTION does not start
	/// the route.
	/// </summary>
	public void NextState(STATE state)
	{
		STATE sTATE = currentState;
		STATE sTATE2 = state;
		if (context.avatarManager.isAvatarSelectMode)
		{
			sTATE2 = STATE.WAIT;
		}
		else
		{
			if (navigation.isExecute && sTATE == STATE.ACTION)
			{
				navigation.Finish();
			}
			if (navigation.isWaiting && !isBusy)
			{
				navigation.Execute();
				sTATE2 = STATE.MOVE;
			}
		}
		// Clear runs on the old process before currentState changes; re-entering the same state
		// skips Clear but still calls Start, which restarts it.
		if (sTATE != sTATE2)
		{
			currentStateProcess.Clear();
		}
		currentState = sTATE2;
		currentStateProcess.Start();
	}

	/// <summary>
	/// Returns whether the request was accepted. An accepted request only enters ACTION from WAIT;
	/// in other states, only the serif fields are set.
	/// </summary>
	public bool PlaySerif(string actionType)
	{
		bool flag = true;
		flag &= !AppMgrs.tutorial.isTutorial;
		flag &= AppMgrs.modal.currentModalCtrl.Count <= 0;
		flag &= !isBusy;
		flag &= !context.avatarManager.serifIndicator.isUsing;
		flag &= !context.avatarManager.isAvatarSelectMode;
		flag &= balloonIndicator == null;
		if (flag)
		{
			serif.isPlay = true;
			serif.actionType = actionType;
			if (currentState == STATE.WAIT)
			{
				NextState(STATE.ACTION);
			}
		}
		return flag;
	}

	public void ShowSerif(string actionType, bool isOverwrite = false)
	{
		if (!AppMgrs.tutorial.isTutorial)
		{
			serif.actionType = actionType;
			MstCharaVoiceData ref_mstCharaVoice = null;
			// Starts at the minimum display time; the ref overload raises it only when a voice is
			// played.
			float ref_serifTime = DEFINE_APP.ROOM.SERIF_DISPLAY_MIN_TIME;
			ShowSerif(ref ref_mstCharaVoice, ref ref_serifTime, isOverwrite);
		}
	}

	public void ShowSerif(ref MstCharaVoiceData ref_mstCharaVoice, ref float ref_serifTime, bool isOverwrite = false)
	{
		if (AppMgrs.tutorial.isTutorial)
		{
			ref_mstCharaVoice = null;
			return;
		}
		RoomAvatarSerifIndicator serifIndicator = context.avatarManager.serifIndicator;
		MstCharaVoiceData mstCharaVoiceData = null;
		int charaId = avatarData.charaId;
		if (context.charaVoices.ContainsKey(charaId))
		{
			// The previous voice is passed along with the action type; if there is no voice list
			// for this character, nothing is played.
			mstCharaVoiceData = AppVoiceManager.instance.Random(context.charaVoices[charaId], serif.actionType, serif.beforeVoice);
		}
		// Runs after the pick because it resets actionType to "tweet"; the request is dropped even
		// when no voice ends up shown.
		serif.Clear();
		// With isOverwrite, a serif already showing for this avatar is cleared before the isUsing
		// check below.
		if (serifIndicator.IsPlay(this) && isOverwrite)
		{
			serifIndicator.Clear();
		}
		bool flag = true;
		flag &= AppMgrs.modal.currentModalCtrl.Count <= 0;
		flag &= mstCharaVoiceData != null;
		flag &= !serifIndicator.isUsing;
		flag &= balloonIndicator == null;
		if (flag)
		{
			serif.beforeVoice = mstCharaVoiceData;
			AppMgrs.audio.PlayVoice(mstCharaVoiceData.cueName);
			// The cue length is divided by 1000, so a length of 2300 gives 2.3. The display time
			// is then the larger of the minimum and 2.3, plus 0.5, which is 2.8 when the minimum
			// is smaller.
			float cueLength = (float)AppMgrs.audio.sourceVoice.GetCueLength(mstCharaVoiceData.fileName) / 1000f;
			float num = (ref_serifTime = Mathf.Max(DEFINE_APP.ROOM.SERIF_DISPLAY_MIN_TIME, cueLength) + 0.5f);
			serifIndicator.Set(this, mstCharaVoiceData, num);
			ref_mstCharaVoice = mstCharaVoiceData;
		}
	}

	public void PlayStoryBalloon(DEFINE_APP.ROOM.BALLOON_TYPE balloon, DEFINE_APP.ROOM.BALLOON_FORM_TYPE formType)
	{
		if (!AppMgrs.tutorial.isTutorial)
		{
			PlayBalloon(balloon, formType);
			// The index goes to whatever indicator is current: if a story balloon is already
			// showing, PlayBalloon does nothing and the existing one receives the index.
			balloonIndicator.SetIndex(context.story.episodeIndex);
			isPlayStoryBalloon = true;
			AppMgrs.audio.PlaySe("se_main_barstory");
		}
	}

	public void PlayBalloon(DEFINE_APP.ROOM.BALLOON_TYPE balloon, DEFINE_APP.ROOM.BALLOON_FORM_TYPE formType)
	{
		if (!isPlayStoryBalloon)
		{
			StopBalloon(false);
			balloonIndicator = context.balloonIndicatorPool.Get();
			balloonIndicator.Set(this, displayHeight, balloon, formType);
			// Only this untimed overload subscribes OnClickBalloon, so timed balloons do not open
			// the story prompt.
			balloonIndicator.inputModule.onClick += OnClickBalloon;
			isBalloonLimit = false;
		}
	}

	public void PlayBalloon(DEFINE_APP.ROOM.BALLOON_TYPE balloon, DEFINE_APP.ROOM.BALLOON_FORM_TYPE formType, float time)
	{
		if (!isPlayStoryBalloon)
		{
			StopBalloon(false);
			balloonIndicator = context.balloonIndicatorPool.Get();
			balloonIndicator.Set(this, displayHeight, balloon, formType);
			// Same as the untimed overload, but Update removes the balloon after time seconds and
			// no click handler is attached.
			isBalloonLimit = true;
			balloonTimer = 0f;
			balloonLifeTime = time;
		}
	}

	public void StopBalloon(bool isImmediate)
	{
		if (balloonIndicator != null)
		{
			if (isImmediate)
			{
				HiddenBalloon();
			}
			else
			{
				// The indicator is captured because a newer balloon may be assigned to
				// balloonIndicator before the hide callback runs; the callback clears the field
				// only if it still holds this one.
				RoomBalloonIndicator hidingIndicator = balloonIndicator;
				balloonIndicator.Hide(delegate
				{
					hidingIndicator.SetActive(false);
					context.balloonIndicatorPool.Restore(hidingIndicator);
					if (balloonIndicator == hidingIndicator)
					{
						balloonIndicator = null;
					}
				});
			}
		}
		// Cleared in every case, so a timed balloon stops counting even when nothing was showing.
		isBalloonLimit = false;
	}

	/// <summary>
	/// Callers must make sure balloonIndicator is not null.
	/// </summary>
	private void HiddenBalloon()
	{
		balloonIndicator.SetActive(false);
		context.balloonIndicatorPool.Restore(balloonIndicator);
		balloonIndicator = null;
	}

	public void OnDrag(Vector2 pos)
	{
		currentStateProcess.OnDragging(pos);
	}

	/// <summary>
	/// PlaySerif's result is ignored; the manager is told about the click whether or not a line
	/// starts.
	/// </summary>
	public void OnClick(Vector2 pos)
	{
		PlaySerif("tap");
		context.avatarManager.OnClickAvatar(this);
	}

	/// <summary>
	/// Ignored while already holding or in select mode. A normal balloon is removed at once, while
	/// a story balloon stays. NextState may still enter MOVE instead of HOLD when a navigation is
	/// waiting.
	/// </summary>
	public void OnHold()
	{
		if (!isStateHold)
		{
			if (context.avatarManager.isAvatarSelectMode)
			{
				return;
			}
			if (balloonIndicator != null && !isPlayStoryBalloon)
			{
				StopBalloon(true);
			}
			context.furnitureManager.Deselect();
			NextState(STATE.HOLD);
		}
	}

	public void OnTouchUp()
	{
		currentStateProcess.OnTouchUp();
	}

	/// <summary>
	/// Only story balloons react; without context.story, nothing happens. Otherwise a two-button
	/// modal naming the character asks for confirmation: confirm calls PlayRoomStory, and cancel
	/// does nothing.
	/// </summary>
	private void OnClickBalloon(PointerEventData pointerEventData)
	{
		if (context.story == null)
		{
			return;
		}
		AppMgrs.audio.PlaySe(DEFINE_APP.SE_CUE_NAME[DEFINE_APP.SE_ID.DONE]);
		ModalDisplayOption modalDisplayOption = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
		modalDisplayOption.option["title"] = "BAR ストーリー";
		modalDisplayOption.option["message"] = string.Format("{0}の\nBAR ストーリーを再生します。\n\nよろしいですか？", avatarData.mstChara.charaName);
		modalDisplayOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>
		{
			{
				BTN_TYPE.DONE,
				new ModalBtnOption("はい", DEFINE_APP.SE_ID.DONE, delegate
				{
					context.avatarManager.PlayRoomStory();
				})
			},
			{
				BTN_TYPE.CANCEL,
				new ModalBtnOption("いいえ", DEFINE_APP.SE_ID.CANCEL, delegate
				{
				})
			}
		};
		AppMgrs.scene.ShowModal(modalDisplayOption);
	}
}
