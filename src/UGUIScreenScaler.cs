/*
 * Keeps a CanvasScaler's reference resolution equal to AppScreenManager's logical size, checked
 * every frame, also in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
[ExecuteInEditMode]
public class UGUIScreenScaler : MonoBehaviour
{
	public CanvasScaler canvasScaler;
	
	#region MonoBehaviourのコールバック

	void Awake()
	{
		if (this.canvasScaler == null)
		{
			this.canvasScaler = GetComponent<CanvasScaler>();
		}
		
		// With a match value of 1 the canvas scale follows screen height only; because manualSize
		// has the screen's aspect ratio, the canvas then spans exactly manualSize logical units.
		this.canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		this.canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
		this.canvasScaler.matchWidthOrHeight = 1;
		this.ResizeFit();
	}

	void Update()
	{
		this.ResizeFit();
	}

	void OnEnable()
	{
		this.ResizeFit();
	}
	
	#endregion

	private void ResizeFit()
	{
		//	論理的サイズと比較した拡張値を使う場合は
		AppScreenManager appScreenManager = AppScreenManager.instance;
		
		// 画面サイズ情報の更新
		appScreenManager.UpdateSize();

		bool isOK = false;
		isOK |= this.canvasScaler.referenceResolution.x != appScreenManager.manualSize.x;
		isOK |= this.canvasScaler.referenceResolution.y != appScreenManager.manualSize.y;

		if (!isOK) { return; }
		
		this.canvasScaler.referenceResolution = appScreenManager.manualSize;
	}
}
