/*
 * Tap-to-shoot input: each tap from the touch panel is turned into a shot vector, and the other
 * gestures are ignored.
 */
using UnityEngine;

public class GMPuzzleTapshot : GMPuzzleShot, GMPuzzlePointingDevice.GMPuzzlePointingDeviceListener
{
	private const float SCREEN_HEIGHT = 720.0f;

	GMPuzzlePointingDevice	ptd = new GMPuzzleTouchPanel();

	// Use this for initialization
	void Start ()
	{
		ptd.SetListener(this);
	}
	
	// Update is called once per frame
	void Update ()
	{
		ptd.UpdateStatus();
	}

	void GMPuzzlePointingDevice.GMPuzzlePointingDeviceListener.onTap(int id, float x, float y)
	{
		float w = Screen.width;
		float h = Screen.height;
		float scale = SCREEN_HEIGHT / h;
		// Moves the origin to screen centre and scales to a 720-high layout: on a 1920x1080
		// screen, a tap at (1440, 810) becomes (480, 270) * 0.667 = (320, 180).
		Vector2 pos = new Vector2(x - w / 2, y - h / 2) * scale;
		if(listener != null)
		{
			// Negated, so the shot points opposite the tap offset, e.g. (-320, -180).
			listener.OnShot(-pos);
		}
	}

	void GMPuzzlePointingDevice.GMPuzzlePointingDeviceListener.onDrag(int id, float x, float y, ref Vector2 vec)
	{
	}

	void GMPuzzlePointingDevice.GMPuzzlePointingDeviceListener.onRelease(int id, float x, float y, ref Vector2 vec)
	{
	}

	void GMPuzzlePointingDevice.GMPuzzlePointingDeviceListener.onZoom(bool is_release, float rate)
	{
	}

	void GMPuzzlePointingDevice.GMPuzzlePointingDeviceListener.onRotate(bool is_release, float sin_t, float cos_t)
	{
	}
}
