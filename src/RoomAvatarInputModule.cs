	/*
	 * Turns pointer events on a room avatar into avatar actions. A tap sends the room position to
	 * the avatar, a held press becomes a hold, and a drag either moves a held avatar or scrolls
	 * the room. Prepare must run first to supply the context and avatar. inputState links the
	 * handlers to the long-press coroutine, which checks it every frame.
	 */
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	using System.Collections;
	using System.Collections.Generic;

	public class RoomAvatarInputModule : RoomInputModuleBase, IPointerDownHandler, IPointerClickHandler, IDragHandler
	{
		enum INPUT_STATE
		{
			NONE,
			DOWN,
			PRESS_LONG,
			DRAG
		}

		private INPUT_STATE inputState;
		private float timer;

		private RoomContentAvatar avatar;

		public void Prepare( RoomContext context, RoomContentAvatar avatar )
		{
			this.context = context;
			this.avatar = avatar;
		}

		/// <summary>
		/// Counts elapsed frame time up to context.longPressTime. If the pointer leaves the DOWN
		/// state (by dragging or releasing) or a gesture starts before then, no hold is raised.
		/// </summary>
		private IEnumerator DetectPressLong()
		{
			this.timer = 0f;
			var isPressLong = true;

			while ( this.timer < context.longPressTime )
			{
				this.timer += Time.deltaTime;

				if ( this.inputState != INPUT_STATE.DOWN ||
					context.isGesture )
				{
					isPressLong = false;
					break;
				}

				yield return null;
			}

			if ( isPressLong )
			{
				this.inputState = INPUT_STATE.PRESS_LONG;
				this.avatar.OnHold();
			}
		}

		/// <summary>
		/// The state becomes DOWN for any single press, but the long-press timer only starts for
		/// the room owner and while no furniture is being moved.
		/// </summary>
		public void OnPointerDown( PointerEventData pointerEvent )
		{
			var isAbort = false;
			isAbort |= context.sideMenu.isFullScreenMode;
			isAbort |= context.isGesture;
			// The second and later clicks of a multi-click are ignored here and in the other
			// handlers.
			isAbort |= ( 1 < pointerEvent.clickCount );

			if ( isAbort )
			{
				return;
			}

			this.inputState = INPUT_STATE.DOWN;

			isAbort = false;
			isAbort |= ( context.isOwner == false );
			isAbort |= context.furnitureManager.isItemMoving;

			if ( isAbort )
			{
				return;
			}

			StartCoroutine( DetectPressLong() );
		}

		public void OnPointerClick( PointerEventData pointerEvent )
		{
			var isAbort = false;
			isAbort |= context.isGesture;
			isAbort |= ( 1 < pointerEvent.clickCount );

			if ( isAbort )
			{
				return;
			}

			var screenPos = ToScreenPos( ToPivotCenter( pointerEvent.position ) );
			var roomPos = context.ApplyRoomOffset( screenPos );

			context.furnitureManager.Alignment( roomPos, true );
			this.avatar.OnClick( roomPos );
		}

		public void OnDrag( PointerEventData pointerEvent )
		{
			var isAbort = false;
			isAbort |= context.isGesture;
			isAbort |= ( 1 < pointerEvent.clickCount );

			if ( isAbort )
			{
				return;
			}

			this.inputState = INPUT_STATE.DRAG;

			// While the avatar is held, it follows the pointer in room coordinates; otherwise the
			// drag delta scrolls the room.
			if ( this.avatar.isStateHold == true )
			{
				var screenPos = ToScreenPos( ToPivotCenter( pointerEvent.position ) );
				var roomPos = context.ApplyRoomOffset( screenPos );
				this.avatar.OnDrag( roomPos );
			}
			else
			{
				RoomDrag( pointerEvent.delta );
			}
		}

		public override void OnPointerUp( PointerEventData pointerEvent )
		{
			base.OnPointerUp( pointerEvent );

			// Resetting to NONE also makes a running DetectPressLong stop on its next frame.
			this.inputState = INPUT_STATE.NONE;

			// タッチ解除
			this.avatar.OnTouchUp();
		}
	}
