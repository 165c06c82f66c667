/*
 * Sets the attached path's world scale so the logical screen height spans two units, the same rule
 * ScreenScaler applies to a transform.
 */
using UnityEngine;
using WhiteCat.Paths;

[RequireComponent(typeof(Path))]
[ExecuteInEditMode]
public class WhiteCatScreenScaler : MonoBehaviour
{
	[SerializeField] private Path _path;
	public Path path { get { return this._path ?? (this._path = GetComponent<Path>()); } }

	

	private float currentManualSize;
	#region MonoBehaviourのコールバック

	void Awake()
	{
		// Only Awake calls ResizeFit, so a later change in screen size is not followed.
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

		isOK |= appScreenManager.manualSize.y != currentManualSize;

		if (!isOK) { return; }
		currentManualSize = appScreenManager.manualSize.y;

		this.path.worldScale = (2f / appScreenManager.manualSize.y);
	}
}
