	/*
	 * Creates and tracks the room's avatars from the cached main-room avatar data, and routes
	 * room-level requests to them: navigation, dialogue lines, story playback, trust balloons and
	 * an avatar selection mode. Prepare must run before anything else. It sets the context that
	 * the lazily created indicators and most members read, and it builds the avatar list and the
	 * occupied-grid records. Occupied grids are kept in two forms: a per-character dictionary and
	 * a plain list exposed to other code. Selection mode hides the side menu and job buttons and
	 * opens a cancel menu, and all of them are restored when the mode ends.
	 */
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// アバター管理クラス.
	/// </summary>
	public class RoomAvatarManager : ContentsBehaviour
	{
		public List<RoomGridFloor> occupiedGrids { get; private set; }

		private RoomContext context;

		private List<RoomContentAvatar> avatarList;

		/// <summary>
		/// Maps charaId to the floor grid that character occupies. SetOccupiedGrid keeps it in step
		/// with occupiedGrids.
		/// </summary>
		private Dictionary<int, RoomGridFloor> occupiedGridHash;

		//!< エフェクトの生成場所.
		[SerializeField]
		private Transform _effectParent = null;

		private int[] _actionCharaTypes = null;

		//!< セリフ用インジケータ.
		private RoomAvatarSerifIndicator _serifIndicator = null;

		//!< アバター選択モード.
		public bool isAvatarSelectMode { get; private set; }

		//!< コンテンツメニュー.
		private RoomContentMenu contentMenu;
		//!< 選択後終了するかどうか.
		private bool isEndWhenSelected;
		//!< 選択後コールバック.
		private System.Action<RoomContentAvatar> onSelectAvatar;
		//!< 選択モード終了コールバック.
		private System.Action onCancelSelectAvatar;

		//!< アバターの移動ルートを表示するかどうか.
		[System.NonSerialized]
		public bool isShowAvatarMoveRoute = false;

		//!< エフェクトを生成するtransform.
		public Transform effectParent { get { return _effectParent; } }

		//!< アクションを実行できるキャラタイプ.
		public int[] actionCharaTypes
		{
			// Built on first read from the cached main-room avatar data, listing each chara type
			// once in first-seen order, and then reused on later reads.
			get
			{
				if ( _actionCharaTypes == null )
				{
					var mainAvatarList = Cache.user.room.GetMainRoomAvatarData();
					var typeList = new List<int>();
					for ( var i = 0; i < mainAvatarList.Count; i++ )
					{
						var charaType = mainAvatarList[i].mstChara.charaType;
						if ( !typeList.Contains( charaType ) )
						{
							typeList.Add( charaType );
						}
					}
					_actionCharaTypes = typeList.ToArray();
				}
				return _actionCharaTypes;
			}
		}
		//!< セリフ用インジケータ.
		public RoomAvatarSerifIndicator serifIndicator{
			get
			{
				if ( _serifIndicator == null )
				{
					// Created on first read through the indicator manager, so context must already
					// be set.
					_serifIndicator = context.indicatorManager.Create<RoomAvatarSerifIndicator>( DEFINE_APP.ROOM.INDICATOR.AVATAR_SERIF );
			    }
				return _serifIndicator;
			}
		}

		//!< カーソル.
		private RoomContentCursorIndicator _selectCursor = null;
		public RoomContentCursorIndicator selectCursor
		{
			get
			{
				if ( _selectCursor == null )
				{
					_selectCursor = context.indicatorManager.Create<RoomContentCursorIndicator>( DEFINE_APP.ROOM.INDICATOR.CONTENT_CURSOR );
				}

				return _selectCursor;
			}
		}

		/// <summary>
		/// True if at least one avatar is in the hold state.
		/// </summary>
		public bool isHolding
		{
			get
			{
				for ( int i = 0; i < avatarList.Count; i++ )
				{
					if ( avatarList[i].isStateHold == true )
					{
						return true;
					}
				}
				return false;
			}
		}

		//------------------------------------------------
		//!< アバター選択カーソルを表示中か
		public bool isShowSelectCursor{ get; private set; }

		public void Prepare( RoomContext context )
		{
			this.context = context;

			this.occupiedGridHash = new Dictionary<int, RoomGridFloor>();
			this.occupiedGrids = new List<RoomGridFloor>();

			//.再度アバターの生成準備を呼ばれた場合に、古いアバターをキチンと消す
			if ( this.avatarList != null && 1 <= this.avatarList.Count )
			{
				serifIndicator.Clear();
				for ( int i = this.avatarList.Count - 1; 0 <= i; --i )
				{
					this.avatarList[i].Destroy();
					UtilComponent.DestroyObj( this.avatarList[i] );
				}
			}
			this.avatarList = new List<RoomContentAvatar>();

			System.Collections.Generic.IList<AvatarData> avatarData = Cache.user.room.GetMainRoomAvatarData();

			for ( var i = 0; i < avatarData.Count; i++ )
			{
				// One avatar prefab is loaded per data entry, shown, and prepared with its data;
				// then its starting grid is recorded.
				RoomContentAvatar avatar = PrefabBehaviour.Load<RoomContentAvatar>(
						"Prefabs/Parts/Room/RoomContentAvatar",
						this.transform,
						true,
						null
					);
				avatar.Show( null );

				avatar.Prepare( this.context, avatarData[i] );

				this.avatarList.Add( avatar );

				SetOccupiedGrid( avatar );
			}
		}

		public void SetActive( bool isActive )
		{
			if ( this.gameObject.activeSelf != isActive )
			{
				this.gameObject.SetActive( isActive );
			}
		}

		public void RoomDisappear()
		{
			// Only the owner's room records which characters currently show the trust balloon. The
			// static list is emptied first, so it holds just this visit's result.
			if ( context.isOwner )
			{
				RoomStaticData.saveTrustUpCharaIds.Clear();

				for ( int i = 0; i < this.avatarList.Count; i++ )
				{
					if ( this.avatarList[i].trustUpLottery.isAppear )
					{
						RoomStaticData.saveTrustUpCharaIds.Add( this.avatarList[i].avatarData.charaId );
					}
				}
			}
		}

		public void SetOccupiedGrid( RoomContentAvatar avatar )
		{
			if ( avatar != null && avatar.avatarData != null )
			{
				var grid = avatar.activeGrid as RoomGridFloor;
				SetOccupiedGrid( avatar.avatarData.charaId, grid );
			}
		}

		/// <summary>
		/// Null grids are ignored. Example: chara 5 on grid index 10 moves to index 12; the
		/// dictionary entry is replaced, and the list drops the old grid and adds the new one. If
		/// the index is unchanged, the list is left as is.
		/// </summary>
		public void SetOccupiedGrid( int charaId, RoomGridFloor grid )
		{
			if ( grid != null )
			{
				RoomGridFloor oldGrid = null;

				if ( this.occupiedGridHash.ContainsKey( charaId ) )
				{
					oldGrid = this.occupiedGridHash[charaId];
					this.occupiedGridHash[charaId] = grid;
				}
				else
				{
					this.occupiedGridHash.Add( charaId, grid );
				}

				if ( oldGrid == null )
				{
					this.occupiedGrids.Add( grid );
				}
				else if ( oldGrid.index != grid.index )
				{
					// 入れ替えと移動を踏まえて更新
					this.occupiedGrids.Remove( oldGrid );
					this.occupiedGrids.Add( grid );
				}
			}
		}

		/// <summary>
		/// ナビゲーション対象のアバターを取得.
		/// </summary>
		public RoomContentAvatar GetNavigationTarget()
		{
			// Prefers the avatar under the selection cursor, falls back to the first avatar, and
			// returns null when there are none.
			RoomContentAvatar target = null;

			// アバター選択時
			if ( this.selectCursor.content != null )
			{
				target = this.selectCursor.content as RoomContentAvatar;
			}

			// うまく見つからなかった場合
			if ( target == null )
			{
				target = (0 < this.avatarList.Count) ? this.avatarList[0] : null;
			}

			return target;
		}

		public void Navigation( Vector2 pos )
		{
			var target = GetNavigationTarget();
			// Navigation is skipped while furniture is being moved or when there is no avatar.
			if ( !context.furnitureManager.isItemMoving && target != null )
			{
				target.Navigation( pos );
			}
		}

		public void Navigation( RoomActionPoint actionPoint )
		{
			var target = GetNavigationTarget();
			if ( !context.furnitureManager.isItemMoving && target != null )
			{
				target.Navigation( actionPoint );
			}
		}

		public bool PlaySerif( string actionType )
		{
			if ( this.avatarList.Count <= 0 )
			{
				return false;
			}

			// Unity's integer Random.Range excludes the upper bound, so every avatar index can be
			// picked.
			var index = Random.Range( 0, this.avatarList.Count );

			return this.avatarList[index].PlaySerif( actionType );
		}

		public RoomContentAvatar GetAvatar( RoomGridFloor targetGrid )
		{
			RoomContentAvatar result = null;

			// 目的地のグリッドにいるアバターを取得
			if ( targetGrid != null )
			{
				for ( var i = 0; i < this.avatarList.Count; i++ )
				{
					// .アバターのアクティブグリッドとベース対象グリッドが等しいかを確認
					if ( this.avatarList[i].activeGrid != null && this.avatarList[i].activeGrid.index == targetGrid.index )
					{
						result = this.avatarList[i];
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Assumes at least one avatar is loaded.
		/// </summary>
		public int GetRandomCharaId()
		{
			var index = Random.Range( 0, this.avatarList.Count );
			return this.avatarList[index].avatarData.charaId;
		}

		/// <summary>
		/// イベントの再生処理
		/// </summary>
		public void PlayRoomStory()
		{
			if ( this.context.story != null )
			{
				// 吹き出しがあれば消しておく
				for ( int i = 0; i < this.avatarList.Count; i++ )
				{
					this.avatarList[i].StopBalloon( false );
				}

				this.context.PlayRoomStory();
			}
		} 

		/// <summary>
		/// Clicks only act in selection mode: the done sound plays, the select callback runs, and
		/// the mode ends if that was requested at start.
		/// </summary>
		public void OnClickAvatar( RoomContentAvatar avatar )
		{
			// アバター選択モード中
			if ( this.isAvatarSelectMode )
			{
				AppMgrs.audio.PlaySe( DEFINE_APP.SE_CUE_NAME[DEFINE_APP.SE_ID.DONE], null, Cache.CACHE_TYPE.PANEL );

				if ( this.onSelectAvatar != null )
				{
					this.onSelectAvatar( avatar );
				}

				if ( this.isEndWhenSelected )
				{
					EndSelectMode();
				}
			}
		}

		/// <summary>
		/// アバター選択モード開始.
		/// </summary>
		/// <param name="menuDetail">メニューの詳細テキスト.</param>
		/// <param name="isEndWhenSelected">onSelectAvatar終了後にEndSelectModeを呼ぶかどうか.</param>
		/// <param name="onSelectAvatar">キャラがクリックされたときに呼ばれる.</param>
		/// <param name="onCancelSelectAvatar">キャンセルされたときに呼ばれる(キャンセルボタンを押したときのみ).</param>
		public void StartSelectMode( string menuDetail, bool isEndWhenSelected, System.Action<RoomContentAvatar> onSelectAvatar, System.Action onCancelSelectAvatar )
		{
			this.isAvatarSelectMode = true;

			this.isEndWhenSelected = isEndWhenSelected;
			this.onSelectAvatar = onSelectAvatar;
			this.onCancelSelectAvatar = onCancelSelectAvatar;

			this.context.sideMenu.SetActive( false );

			// ジョブ関係のボタンを消しておく
			context.jobObjectManager.SetDisplay( false );

			var contentMenuItemList = new List<RoomContentMenuItem>();
			// キャンセルボタン
			contentMenuItemList.Add( new RoomContentMenuItem( DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CANCEL, 0, OnCancelSelectMode ) );

			contentMenu = context.OpenContentMenu( contentMenuItemList, string.Empty, false );
			contentMenu.SetDetailText( menuDetail );
		}

		/// <summary>
		/// アバター選択モード終了
		/// </summary>
		private void EndSelectMode()
		{
			this.isAvatarSelectMode = false;

			this.context.sideMenu.SetActive( true );

			// ジョブ関係のボタンを戻しておく
			context.jobObjectManager.SetDisplay( true );

			this.isEndWhenSelected = false;
			this.onSelectAvatar = null;
			this.onCancelSelectAvatar = null;

			if ( contentMenu != null )
			{
				this.contentMenu.Close();
				this.contentMenu = null;
			}
		}

		/// <summary>
		/// メニュー削除・モード終了
		/// </summary>
		private bool OnCancelSelectMode()
		{
			// contentMenu is cleared before EndSelectMode, so EndSelectMode does not call Close on
			// the menu that raised this cancel.
			this.contentMenu = null;
			// EndSelectMode clears onCancelSelectAvatar, so it is kept in a local first.
			var onCancel = this.onCancelSelectAvatar;
			EndSelectMode();

			if ( onCancel != null )
			{
				onCancel();
			}

			return true;
		}

		//!< アバターカーソルをつける/消す
		public void ShowAvatarSelectCursor()
		{
			// The flag flips on every call, but the cursor's visibility only changes if the cursor
			// currently points at some content.
			this.isShowSelectCursor = !this.isShowSelectCursor;

			if ( this.selectCursor.content != null )
			{
				if ( this.isShowSelectCursor )
				{
					this.selectCursor.SetActive( true );
				}
				else
				{
					this.selectCursor.SetActive( false );
				}
			}
		}

		/// <summary>
		/// 絆話ポップ
		/// </summary>
		public void PopTrustBalloon()
		{
			// Asks every avatar's trust lottery to appear.
			for ( int i = 0; i < this.avatarList.Count; i++ )
			{
				this.avatarList[i].trustUpLottery.Appear();
			}
		}
	}
