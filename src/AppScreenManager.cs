/*
 * Lazily created singleton that derives a logical layout size from the screen's pixel size. Every
 * public size getter calls UpdateSize first, and UpdateSize recomputes only after the pixel size
 * changes. It stretches the base content size along whichever axis the screen is relatively longer
 * on, which gives manualSize the screen's own aspect ratio, and diffSize holds how far manualSize
 * exceeds the base. Scaler and camera components read these values.
 */
using UnityEngine;

public class AppScreenManager {

	private static AppScreenManager _instance = null;

	public static AppScreenManager instance {
		get {
			if (_instance == null) {
				_instance = new AppScreenManager();
			}
			return _instance;
		}
	}

	private int beforeScreenWidth;
	private int beforeScreenHeight;

	private AppScreenManager() {
		currentSize = Vector2.zero;
		currentRatio = Vector2.one;
		manualSize = baseSize;
	}

	public bool isFitWidth { get; private set; }

	private Vector2 baseSize { get { return DEFINE_APP.SCREEN.CONTENT_MIN; } }
	private float baseRatio { get { return baseSize.x / baseSize.y; } }
    
	private Vector2 _manualSize;
	public Vector2 manualSize {
		get {
			UpdateSize();
			return _manualSize;
		}
		private set {
			_manualSize = value;
		}
	}

	private Vector2 _diffSize;
	public Vector2 diffSize {
		get {
			UpdateSize();
			return _diffSize;
		}
		private set {
			_diffSize = value;
		}
	}

	private Vector2 _currentSize;
	public Vector2 currentSize {
		get {
			UpdateSize();
			return _currentSize;
		}
		private set {
			_currentSize = value;
		}
	}

	private Vector2 _currentRatio;
	public Vector2 currentRatio {
		get {
			UpdateSize();
			return _currentRatio;
		}
		private set {
			_currentRatio = value;
		}
	}

	/// <summary>
	/// Pixels per logical unit; a 1080-pixel-wide screen with a logical width of 720 gives 1.5.
	/// </summary>
	public float screenUnitSize { get { return currentSize.x / manualSize.x; } }
	

	/// <summary>
	/// サイズの更新
	/// </summary>
	public void UpdateSize() {
		if (this.beforeScreenWidth == Screen.width && this.beforeScreenHeight == Screen.height) { return; }
		// Stored before any ratio is computed, because GetScaleSize below reads currentRatio,
		// whose getter calls UpdateSize again; the check above then ends that nested call at once.
		this.beforeScreenWidth = Screen.width;
		this.beforeScreenHeight = Screen.height;
		
		Vector2 nextCurrentSize = new Vector2(Screen.width, Screen.height);
		if (_currentSize.x == nextCurrentSize.x && _currentSize.y == nextCurrentSize.y) { return; }

		this.currentSize = nextCurrentSize;

		// 横：縦の比率
	    float currentRatio = nextCurrentSize.x / nextCurrentSize.y;
	    Vector2 nextCurrentRatio = Vector2.one;
	    
		// Example with a 9:16 base (0.5625): a 3:4 screen (0.75) sets isFitWidth and ratio.x =
		// 0.75 / 0.5625 ≈ 1.333, a third wider; a 9:19.5 screen (≈0.4615) gives ratio.y ≈ 1.219,
		// taller. The other axis stays 1, so the logical size is never smaller than the base on
		// either axis.
		this.isFitWidth = currentRatio > this.baseRatio;
	    if (this.isFitWidth) {
	        nextCurrentRatio.x = currentRatio / this.baseRatio;
	    }
	    else {
	        nextCurrentRatio.y = this.baseRatio / currentRatio;
	    }
	    this.currentRatio = nextCurrentRatio;

	    // 論理的な画面サイズ
	    _manualSize = this.GetScaleSize(this.baseSize);

	    // 差分サイズ
	    diffSize = new Vector2(_manualSize.x - this.baseSize.x, _manualSize.y - this.baseSize.y);
	}

	/// <summary>
	/// 画面の比率に合わせたサイズの取得
	/// </summary>
	/// <returns>The scale size.</returns>
	/// <param name="size">Size.</param>
	/// <param name="isHorizontal">Is horizontal.</param>
	/// <param name="isVertical">Is vertical.</param>
	public Vector3 GetScaleSize(Vector3 size, bool isHorizontal = true, bool isVertical = true) {
		if (isHorizontal) {
			size.x *= currentRatio.x;
		}
		if (isVertical) {
			size.y *= currentRatio.y;
		}
		return size;
	}

	/// <summary>
	/// 画面の差分に応じたサイズの取得
	/// </summary>
	/// <returns>The extend size.</returns>
	/// <param name="size">Size.</param>
	/// <param name="isHorizontal">Is horizontal.</param>
	/// <param name="isVertical">Is vertical.</param>
	public Vector3 GetExtendSize(Vector3 size, bool isHorizontal = true, bool isVertical = true) {
		UpdateSize();
		if (isHorizontal) {
			size.x += diffSize.x;
		}
		if (isVertical) {
			size.y += diffSize.y;
		}
		return size;
	}

	/// <summary>
	/// Gets the H of the status bar (display tray).
	/// </summary>
	/// <returns>The status bar height.</returns>
	public int GeStatusBarHeight() {
		return 0;
	}

	/// <summary>
	/// 現在のサイズが、iPhone5のサイズより薄いか
	/// </summary>
	/// <value></value>
	public bool isWide {
		get {
			// 幅高比
			float ratio = this.currentSize.x / this.currentSize.y;
			// A ratio of exactly 1 takes the portrait branch, which compares against the reference
			// size read as height over width.
			if (ratio > 1.0f) {
				// 横長
				float iphoneRatio = DEFINE_APP.SCREEN.IPHONE5_SCREEN_SIZE.x / DEFINE_APP.SCREEN.IPHONE5_SCREEN_SIZE.y;
				return ratio >= iphoneRatio;
			} else {
				// 縦長
				float iphoneRatio = DEFINE_APP.SCREEN.IPHONE5_SCREEN_SIZE.y / DEFINE_APP.SCREEN.IPHONE5_SCREEN_SIZE.x;
				return ratio <= iphoneRatio;
			}
		}
	}
}
