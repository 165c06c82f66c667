/*
 * Resizes this object's RectTransform to a reference width or height while keeping its aspect
 * ratio. Start picks the reference: the screen size, the size of the nearest Canvas, or the
 * serialized baseSize.
 */
using UnityEngine;

public class FitRectTransformSize : MonoBehaviour {
	public enum FIT_TYPE {
		WIDTH,
		HEIGHT,
		AUTO
	};

	public enum FIT_SIZE {
		SCREEN,
		CANVAS,
		MANUAL
	};

	[SerializeField] public FIT_TYPE fitType;
	[SerializeField] public Vector2 baseSize;
	[SerializeField] public FIT_SIZE fitSize = FIT_SIZE.CANVAS;

	// Use this for initialization
	void Start () {
		switch(fitSize) {
			case FIT_SIZE.SCREEN:	FitScreenSize(); break;
			case FIT_SIZE.CANVAS:	FitCanvasSize(); break;
			case FIT_SIZE.MANUAL:	FitSize(fitType, baseSize); break;
		}
	}

	public void FitScreenSize()
	{
		FitSize(fitType, AppMgrs.screen.manualSize);
	}

	public void FitCanvasSize()
	{
		Vector2 size = AppMgrs.screen.manualSize;
		GameObject go = gameObject;
		Canvas canvas = null;
		// The loop tests this object and each ancestor up to the root; the first Canvas found
		// wins, otherwise the screen size stays.
		while(canvas == null && go != null) {
			canvas = go.GetComponent<Canvas>();
			if(canvas != null) {
				size = canvas.GetComponent<RectTransform>().sizeDelta;
				break;
			}
			go = go.transform.parent != null ? go.transform.parent.gameObject : null; 
		}
		FitSize(fitType, size);
	}

	/// <summary>
	/// Scales both sides by the same ratio so the chosen side equals the reference, e.g. size
	/// 200x100 with WIDTH and base width 400 gives ratio 0.5 and a result of 400x200. AUTO matches
	/// no case, so the size is written back unchanged.
	/// </summary>
	public void FitSize(FIT_TYPE fitType, Vector2 baseSize) {
		RectTransform rt = GetComponent<RectTransform>();
		Vector2 size = rt.sizeDelta;

		switch(fitType) {
			case FIT_TYPE.WIDTH:	{
					float ratio = size.x / baseSize.x;
					size.x = baseSize.x;
					size.y = size.y / ratio;
				} break;
			case FIT_TYPE.HEIGHT:	{
					float ratio = size.y / baseSize.y;
					size.y = baseSize.y;
					size.x = size.x / ratio;
				} break;
		}
		
		rt.sizeDelta = size;
	}
}
