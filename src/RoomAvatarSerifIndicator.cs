	/*
	 * Shows a speech balloon with a character's voice line above one avatar for a set time. Set
	 * fills the text, sizes the balloon and starts the timer. Update counts time, hides the
	 * balloon while the avatar is inactive or the side menu is in clipping mode, and keeps the
	 * balloon positioned over the avatar. Clear resets everything once the time runs out.
	 */
	using UnityEngine;
	using UnityEngine.UI;


	/// <summary>
	/// アバター用の吹き出し表示.
	/// </summary>
	public class RoomAvatarSerifIndicator : RoomIndicatorBase
	{
		//!< 表示下限のスケール.
		private const float DISPLAY_MIN_SCALE = 0.8f;
		//!< スケールアップの値.
		private const float SCALE_UP = 1.2f;

		//!< ルート
		[SerializeField]
		private GameObject objectRoot = null;
		//!< 吹き出し画像
		[SerializeField]
		private Image balloonImage = null;
		//!< テキスト
		[SerializeField]
		private Text serifText = null;

		//!< 表示中の使用判定.
		public bool isUsing { get; private set; }

		private RoomContentAvatar avatar;
		private MstCharaVoiceData mstCharaVoice;
		//!< 吹き出し初期高さ.
		private float balloonBaseHeight;

		//!< 表示タイマー.
		private float timer;
		//!< 表示時間.
		private float waitTimer;

		/// <summary>
		/// 生成毎に呼ばれる処理.
		/// </summary>
		public override void Awake()
		{
			// 初期値が変わることはない、高さのみみればOK
			this.balloonBaseHeight = this.balloonImage.rectTransform.sizeDelta.y;
		}

		/// <summary>
		/// 自アバターセリフ用か
		/// </summary>
		/// <returns>true 表示中かつ自アバターで表示、false 表示してない or 違うアバター.</returns>
		public bool IsPlay( RoomContentAvatar avatar )
		{
			// Matches by charaId, so another avatar object for the same character also counts.
			return this.isUsing && this.avatar.avatarData.charaId == avatar.avatarData.charaId;
		}

		//!< リセット処理.
		public void Clear()
		{
			this.avatar = null;
			this.isUsing = false;
			this.waitTimer = this.timer = 0;
			UtilComponent.SetLabel( this.serifText, string.Empty );
			SetActive( false );
		}

		//!< セット.
		public void Set( RoomContentAvatar avatar, MstCharaVoiceData charaVoice, float time )
		{
			this.avatar = avatar;
			this.mstCharaVoice = charaVoice;

			if ( this.avatar != null && this.mstCharaVoice != null )
			{
				SetActive( true );
				UtilComponent.SetActive( this.objectRoot, true );
				this.waitTimer = time;
				this.timer = 0;
				this.isUsing = true;
				SetSerif();
				UpdateTransform();
			}
			else
			{
				SetActive( false );
				Clear();
			}
		}

		/// <summary>
		/// OnEnableの際の処理.
		/// </summary>
		public override void OnEnable()
		{
			UpdateTransform();
		}

		private void Update()
		{
			this.timer += Time.deltaTime;
			// Once the elapsed time passes the display time, the indicator is cleared and hidden.
			if ( this.timer > this.waitTimer )
			{
				Clear();
				return;
			}

			if ( this.avatar == null )
			{
				return;
			}

			var isActive = true;
			isActive &= this.avatar.gameObject.activeInHierarchy;
			isActive &= this.context.sideMenu.isClippingMode == false;

			if ( this.objectRoot.activeSelf != isActive )
			{
				this.objectRoot.SetActive( isActive );
			}

			if ( isActive )
			{
				UpdateTransform();
			}
		}

		//!< 座標更新処理.
		private void UpdateTransform()
		{
			if ( avatar == null )
			{
				return;
			}

			Vector2 pos = avatar.transform.localPosition;
			pos.y += this.avatar.displayHeight;

			this.transform.localPosition = context.MoveToCanvasFromRoomOffset( pos );

			// Scale follows the room scale and content display scale, multiplied by 1.2, but never
			// drops below 0.8. For example, room scale 0.5 and content scale 1 give 0.6, which is
			// raised to 0.8.
			var scale = Mathf.Max( DISPLAY_MIN_SCALE, this.context.roomScale * this.context.displayScale.content * SCALE_UP );
			this.transform.SetLocalScale( scale, scale, scale );
		}

		//!< セリフ設定.
		private void SetSerif()
		{
			UtilComponent.SetLabel( this.serifText, this.mstCharaVoice.voiceWords );

			// テキストの高さに合わせて吹き出しのサイズを調整する
			var sizeDelta = this.balloonImage.rectTransform.sizeDelta;
			// Balloon height is its starting height plus the text's preferred height, for example
			// 40 + 60 = 100.
			sizeDelta.y = this.balloonBaseHeight + this.serifText.preferredHeight;
			this.balloonImage.rectTransform.sizeDelta = sizeDelta;

			// Moving it to the last sibling makes it draw above the other children of the same
			// parent.
			this.transform.SetAsLastSibling();
		}
	}
