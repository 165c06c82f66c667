/*
 * Base for avatar states: it stores the avatar, the room context and one reusable animation unit,
 * and declares Start, Update, Terminate and optional drag and touch hooks.
 */
using UnityEngine;

public abstract class RoomAvatarStateBase
{
	protected RoomContentAvatar avatar;
	protected RoomContext context;
	protected AvatarAnimationUnit animationUnit;

	public abstract void Clear();
	public abstract void Start();
	public abstract void Update();
	protected abstract void Terminate();

	public RoomAvatarStateBase(RoomContentAvatar avatar, RoomContext context)
	{
		this.avatar = avatar;
		this.context = context;
		animationUnit = new AvatarAnimationUnit();
		// The subclass Clear runs here, after animationUnit has been created.
		Clear();
	}

	public virtual void OnDragging(Vector2 position)
	{
	}

	public virtual void OnTouchUp()
	{
	}
}
