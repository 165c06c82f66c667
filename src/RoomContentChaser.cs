/*
 * Pans the room view so a target content stays inside a rectangle. SetTarget enables the
 * component. While the target is outside the bounds, Update pushes roomViewOffset by
 * adjustVelocity per frame, in the direction from the bounds center to the target. Once the target
 * is back inside, the speed decays by slipAmount each frame until Clear disables the component and
 * furniture raycasts, switched off while sliding, are turned back on. ExecuteInEditMode lets the
 * RawImage preview of the bounds be toggled in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class RoomContentChaser : ContentsBehaviour
{
	[SerializeField]
	private float adjustVelocity = 15f;

	[SerializeField]
	private float slipAmount = 0.9f;

	private RoomContext context;

	private RoomContentBase target;

	private Vector2 velocity;

	private Vector2 boundsCenter;

	private Vector2 boundsLT;

	private Vector2 boundsRB;

	[SerializeField]
	private Rect _rect;

	private RectTransform _rectTransform;

	private RawImage _rawImage;

	public Rect rect
	{
		get
		{
			return _rect;
		}
		set
		{
			_rect = value;
			CreateBounds();
		}
	}

	private RectTransform rectTransform
	{
		get
		{
			if (_rectTransform == null)
			{
				_rectTransform = base.gameObject.GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}

	private RawImage rawImage
	{
		get
		{
			if (_rawImage == null)
			{
				_rawImage = base.gameObject.GetComponent<RawImage>();
			}
			return _rawImage;
		}
	}

	public void Prepare(RoomContext context)
	{
		this.context = context;
	}

	public override void Awake()
	{
		rawImage.enabled = false;
		CreateBounds();
		// In play mode the component stays off until SetTarget, so Update does nothing before
		// then.
		if (Application.isPlaying)
		{
			base.enabled = false;
		}
	}

	private void Update()
	{
		if (context == null || target == null)
		{
			return;
		}
		if (IsOutBounds())
		{
			Vector2 vector = context.ApplyRoomOffset(boundsCenter);
			// The direction runs from the offset bounds center to the target and is scaled to
			// adjustVelocity; SlideRoomOffset subtracts it, moving the room so the target drifts
			// back toward the bounds.
			velocity.x = target.transform.localPosition.x - vector.x;
			velocity.y = target.transform.localPosition.y - vector.y;
			velocity.Normalize();
			velocity.x *= adjustVelocity;
			velocity.y *= adjustVelocity;
			SlideRoomOffset();
		}
		else if ((int)Vector2.Distance(Vector2.zero, velocity) > 1)
		{
			velocity.x *= slipAmount;
			velocity.y *= slipAmount;
			SlideRoomOffset();
		}
		else
		{
			Clear();
			context.furnitureManager.SetRaycastTarget(true);
		}
	}

	public void SetTarget(RoomContentBase target)
	{
		this.target = target;
		base.enabled = true;
	}

	public void Clear()
	{
		target = null;
		base.enabled = false;
	}

	private void SlideRoomOffset()
	{
		Vector3 localPosition = context.roomViewOffset.localPosition;
		localPosition.x -= velocity.x;
		localPosition.y -= velocity.y;
		context.roomViewOffset.localPosition = localPosition;
		if (context.furnitureManager.isEnabledRaycast)
		{
			context.furnitureManager.SetRaycastTarget(false);
		}
	}

	private bool IsOutBounds()
	{
		bool flag = false;
		Vector2 vector = context.ApplyRoomOffset(boundsLT);
		float x = vector.x;
		float y = vector.y;
		vector = context.ApplyRoomOffset(boundsRB);
		float x2 = vector.x;
		float y2 = vector.y;
		flag |= target.transform.localPosition.x < x;
		flag |= target.transform.localPosition.x > x2;
		// Here y grows upward: a target above the top-left y or below the bottom-right y is
		// outside.
		flag |= target.transform.localPosition.y > y;
		return flag | (target.transform.localPosition.y < y2);
	}

	private void CreateBounds()
	{
		// This works out to rect.x and rect.y, which act as the middle of the bounds. For x 0, y 0
		// and size 200 by 100, the center is (0,0), top-left (-100,50) and bottom-right (100,-50).
		boundsCenter.x = rect.center.x - rect.size.x * 0.5f;
		boundsCenter.y = rect.center.y - rect.size.y * 0.5f;
		boundsLT.x = rect.x - rect.size.x * 0.5f;
		boundsLT.y = rect.y + rect.size.y * 0.5f;
		boundsRB.x = rect.x + rect.size.x * 0.5f;
		boundsRB.y = rect.y - rect.size.y * 0.5f;
		if (rawImage.enabled)
		{
			Vector2 vector = new Vector2(0.5f, 0.5f);
			rectTransform.anchorMin = vector;
			rectTransform.anchorMax = vector;
			rectTransform.pivot = vector;
			Vector3 localPosition = default(Vector3);
			localPosition.x = boundsCenter.x;
			localPosition.y = boundsCenter.y;
			localPosition.z = 0f;
			rectTransform.localPosition = localPosition;
			rectTransform.sizeDelta = rect.size;
		}
	}

	public bool isShowChaseBounds
	{
		get
		{
			return rawImage.enabled;
		}
	}

	public void OnShowChaseBounds()
	{
		// Toggling the image and rebuilding the bounds repositions the preview to match the
		// current rect.
		rawImage.enabled = !rawImage.enabled;
		CreateBounds();
	}
}
