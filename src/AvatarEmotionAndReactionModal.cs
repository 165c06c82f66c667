/*
 * Builds a preview modal that loads the user's main room avatar, spawns one button per emotion and
 * per reaction, and lets the user turn, reset or swap the avatar. ViewActionWillAppear wires the
 * buttons and the tap handler, then waits for RoomResourcesPreload to load the costume before it
 * creates the model and the button lists. CreateAvatar serves first load, reset and costume
 * change, and it replaces any previous model each time. Taps reported by inputModule move a cursor
 * and set reactionEmitOffset, which PlayReaction passes to the model.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static DEFINE_APP;

public class AvatarEmotionAndReactionModal : ModalController {
	// ################################################################# InspectorField

	[SerializeField] private Transform avatarParent;
	[SerializeField] private GameObject emotionButtonTemplate;
	[SerializeField] private GameObject reactionButtonTemplate;
	[SerializeField] private RoomGraphicsInputModule inputModule;
	/// <summary>
	/// Marker for the point where reactions are emitted; its localPosition is kept equal to
	/// reactionEmitOffset.
	/// </summary>
	[SerializeField] private Transform reactionEmitCursor;

	[SerializeField] private ButtonComponent closeButton;
	[SerializeField] private ButtonComponent initializeButton;
	[SerializeField] private ButtonComponent avatarSelectButton;
	[SerializeField] private ButtonComponent avatarLFButton;
	[SerializeField] private ButtonComponent avatarRFButton;
	[SerializeField] private ButtonComponent avatarRBButton;
	[SerializeField] private ButtonComponent avatarLBButton;

	// ################################################################# Field

	private AvatarModelRoot avatarModel;

	/// <summary>
	/// Costume currently shown; the select modal changes it and every CreateAvatar call reads it.
	/// </summary>
	private int costumeId;

	/// <summary>
	/// Local offset passed to PlayReaction; it starts at (0, 192, 0) and each tap replaces it.
	/// </summary>
	private Vector3 reactionEmitOffset;

	

	protected override void ViewActionWillAppear ()
	{
		// The modal must be opened with a RoomModalDisplayOptionBase, because its context is
		// needed to prepare the input module.
		RoomModalDisplayOptionBase displayOpt = this.GetOption<RoomModalDisplayOptionBase>();

		this.closeButton.BtnInit( () =>
		{
			this.HideModal();
		} );
		this.initializeButton.BtnInit( this.OnAvatarInitialize );
		this.avatarSelectButton.BtnInit( this.OnAvatarSelect );

		this.avatarLFButton.BtnInit( this.OnAvatarLFButton );
		this.avatarRFButton.BtnInit( this.OnAvatarRFButton );
		this.avatarRBButton.BtnInit( this.OnAvatarRBButton );
		this.avatarLBButton.BtnInit( this.OnAvatarLBButton );

		this.inputModule.Prepare( displayOpt.context );
		this.inputModule.onClick += this.OnChangeReactionEmitPoint;

		// Cursor and offset start at the same default, so a reaction played before any tap appears
		// at the visible cursor point.
		this.reactionEmitOffset = Vector3.zero;
		this.reactionEmitOffset.y = 192;
		this.reactionEmitCursor.localPosition = this.reactionEmitOffset;

		// Takes the first main room avatar entry, so that collection must hold at least one entry.
		this.costumeId = Cache.user.room.GetMainRoomAvatarData()[0].costumeId;

		// The model and buttons are built only after the costume's resources are ready, and
		// ViewDidAppear runs last inside that callback, after CreateAvatar and both button loops.
		RoomResourcesPreload.instance.SetAvatar(
			this.costumeId,
			() => 
			{
				this.CreateAvatar();

				// Every EMOTION value gets a button; each clone passes the value's name, which
				// ChangeEmotion parses back into the enum.
				Array emotionValues = Enum.GetValues( typeof(AVATAR.EMOTION) );
				for ( int emotionIndex = 0; emotionIndex < emotionValues.Length; emotionIndex++ )
				{
					AVATAR.EMOTION emotion = (AVATAR.EMOTION)emotionValues.GetValue(emotionIndex);

					GameObject template = GameObject.Instantiate<GameObject>(this.emotionButtonTemplate);
					AvatarAnimationPlayButtom buttonComponent = template.GetComponent<AvatarAnimationPlayButtom>();
					buttonComponent.Prepare( emotion.ToString(), this.ChangeEmotion );
					// Clones go beside the template under its parent and are forced to unit scale.
					buttonComponent.transform.SetParent( this.emotionButtonTemplate.transform.parent );
					buttonComponent.transform.SetLocalScale( 1, 1, 1 );

					buttonComponent.SetActive( true );
				}
				// The template is hidden only after cloning, and the clones were activated above,
				// so they stay visible.
				this.emotionButtonTemplate.SetActive( false );


				Array reactionValues = Enum.GetValues( typeof(AVATAR.REACTION) );
				for ( int reactionIndex = 0; reactionIndex < reactionValues.Length; reactionIndex++ )
				{
					AVATAR.REACTION reaction = (AVATAR.REACTION)reactionValues.GetValue(reactionIndex);

					// NONE gets no reaction button.
					if ( reaction == AVATAR.REACTION.NONE )
					{
						continue;
					}

					GameObject template = GameObject.Instantiate<GameObject>(this.reactionButtonTemplate);
					AvatarAnimationPlayButtom buttonComponent = template.GetComponent<AvatarAnimationPlayButtom>();
					buttonComponent.Prepare( reaction.ToString(), this.PlayReaction );
					buttonComponent.transform.SetParent( this.reactionButtonTemplate.transform.parent );
					buttonComponent.transform.SetLocalScale( 1, 1, 1 );

					buttonComponent.SetActive( true );
				}
				this.reactionButtonTemplate.SetActive( false );

				this.ViewDidAppear();
			}
			,true
		);
	}

	private void CreateAvatar ()
	{
		// Destroying the old model first keeps a single avatar under avatarParent after a reset or
		// a costume change.
		if ( this.avatarModel != null )
		{
			UtilComponent.DestroyObj(this.avatarModel.gameObject);
		}

		// The model is built on the UI layer with the Modal sorting layer name.
		this.avatarModel = AvatarSimpleGenerator.Get(
			this.costumeId,
			this.avatarParent,
			null,
			LAYERS.UI,
			SORTING_LAYERS.Modal.ToString(),
			41
		);
		this.avatarModel.SetAnimation( new AvatarAnimationUnit( AVATAR.ANIMATION.NEUTRAL ) );

		// Highlights the direction button that matches the direction the new model starts in.
		this.ChangeAvatarDirectionButtonColor( this.avatarModel.currentDirection );
	}
	private void SetButtonColor ( ButtonComponent button, bool isOn )
	{
		// A null button is ignored, so an unassigned direction button does not throw.
		if ( button == null )
		{
			return;
		}

		// Only the first Image found in the button's children is tinted.
		var image = button.gameObject.GetComponentInChildren<Image>();
		// A selected button gets a fixed highlight color; any other goes back to white.
		Color color = isOn ? (Color)new Color32( 0x87, 0xCE, 0xFA, 0xFF ) : Color.white;
		UtilComponent.SetImageColor( image, color );
	}
	/// <summary>
	/// At most one of the four buttons is highlighted; a direction other than these four clears all
	/// of them.
	/// </summary>
	private void ChangeAvatarDirectionButtonColor ( AVATAR.DIRECTION direction )
	{
		this.SetButtonColor( this.avatarLFButton, direction == AVATAR.DIRECTION.LEFT_FRONT );
		this.SetButtonColor( this.avatarRFButton, direction == AVATAR.DIRECTION.RIGHT_FRONT );
		this.SetButtonColor( this.avatarRBButton, direction == AVATAR.DIRECTION.RIGHT_BACK );
		this.SetButtonColor( this.avatarLBButton, direction == AVATAR.DIRECTION.LEFT_BACK );
	}





	private void ChangeEmotion ( string emotionName )
	{
		// Turns the button's name string back into the enum value.
		AVATAR.EMOTION emotion = UtilSystem.ToEnum<AVATAR.EMOTION>(emotionName);
		this.avatarModel.SetEmotion( emotion );
	}
	private void PlayReaction ( string reactionName )
	{
		AVATAR.REACTION reaction = UtilSystem.ToEnum<AVATAR.REACTION>(reactionName);
		// The reaction appears at the last tapped point, or at the default offset if there has
		// been no tap.
		this.avatarModel.PlayReaction( reaction, this.reactionEmitOffset );
	}





	public void OnAvatarInitialize ()
	{
		// Reset rebuilds the model with the current costume, which also restores the neutral
		// animation and the direction highlight.
		this.CreateAvatar();
	}

	public void OnAvatarSelect ()
	{
		// Opens the select modal; on a pick it stores the id and rebuilds the model after that
		// costume's resources load, leaving the emotion and reaction buttons as they are.
		var displayOpt = new AvatarSelectModalDisplayOption(
			costumeId =>
			{
				this.costumeId = costumeId;
				RoomResourcesPreload.instance.SetAvatar(
					this.costumeId,
					() => 
					{
						this.CreateAvatar();
					}
					,true
				);
			}
		);
		AppMgrs.scene.ShowModal( displayOpt );
	}

	public void OnAvatarLFButton ()
	{
		// Relies on avatarModel, which exists only after the first preload callback has run.
		this.avatarModel.SetDirection( AVATAR.DIRECTION.LEFT_FRONT );
		this.ChangeAvatarDirectionButtonColor( AVATAR.DIRECTION.LEFT_FRONT );
	}
	public void OnAvatarRFButton ()
	{
		this.avatarModel.SetDirection( AVATAR.DIRECTION.RIGHT_FRONT );
		this.ChangeAvatarDirectionButtonColor( AVATAR.DIRECTION.RIGHT_FRONT );
	}
	public void OnAvatarRBButton ()
	{
		this.avatarModel.SetDirection( AVATAR.DIRECTION.RIGHT_BACK );
		this.ChangeAvatarDirectionButtonColor( AVATAR.DIRECTION.RIGHT_BACK );
	}
	public void OnAvatarLBButton ()
	{
		this.avatarModel.SetDirection( AVATAR.DIRECTION.LEFT_BACK );
		this.ChangeAvatarDirectionButtonColor( AVATAR.DIRECTION.LEFT_BACK );
	}

	/// <summary>
	/// Maps a screen tap into the cursor's local space: center the point, scale it by the content
	/// ratio, then subtract the parent's local position. Example: on a 1000x2000 screen with
	/// CONTENT_MIN.y of 1000, a tap at (700, 1400) becomes (200, 400), then (100, 200) after the
	/// 0.5 ratio, then has the parent's position subtracted.
	/// </summary>
	public void OnChangeReactionEmitPoint ( UnityEngine.EventSystems.PointerEventData pointerEvent )
	{
		var tmp = pointerEvent.position;
		tmp.x -= Screen.width * 0.5f;
		tmp.y -= Screen.height * 0.5f;

		// The ratio uses height only, so x and y are scaled by the same factor.
		float ratio = SCREEN.CONTENT_MIN.y / Screen.height;
		tmp.x *= ratio;
		tmp.y *= ratio;

		var parentLocationOffset = this.reactionEmitCursor.parent.localPosition;
		tmp.x -= parentLocationOffset.x;
		tmp.y -= parentLocationOffset.y;

		// When the Vector2 converts to Vector3, z becomes 0 for both the cursor and the offset.
		this.reactionEmitCursor.localPosition = (Vector3)tmp;

		this.reactionEmitOffset = tmp;
	}
}
