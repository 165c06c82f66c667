/*
 * Base for input devices that turns per-touch tap, drag and release calls from subclasses into
 * listener events. Each touch id keeps its tap point and current position in a TouchInfo slot.
 * SetListener must be called before any input arrives. When getVector yields a vector for the
 * touch, the input is treated as a gesture: the vector is compared with the stored gestureVector
 * to report rotation and zoom instead of a plain drag or release.
 */
using UnityEngine;

/*
	@ brief ポインティングデバイスのベースクラス

	GMPuzzlePointingDeviceクラス
 */
public abstract partial class GMPuzzlePointingDevice
{
	private GMPuzzlePointingDeviceListener listener;
	public abstract void Init();
	public abstract void UpdateStatus();

	private const int MAX_TOUCH = 5;
	/// <summary>
	/// Indexed by touch id, so ids must stay below MAX_TOUCH. A null slot means there is no active
	/// touch.
	/// </summary>
	private TouchInfo[] touchInfo = new TouchInfo[MAX_TOUCH];
	private Vector2 gestureVector = new Vector2();

#region 内部クラス
	private class TouchInfo
	{
		public TouchInfo( int id, float x, float y )
		{
			touchId = id;
			posTap = new Vector2( x, y );
			posNow = posTap;
			isGesture = false;
		}
		public void SetPos( float x, float y )
		{
			posNow = new Vector2( x, y );
		}

		/// <summary>
		/// Offset from the tap point to the current position, handed to listeners on drag and
		/// release.
		/// </summary>
		public void GetVec( out Vector2 vec )
		{
			vec = posNow - posTap;
		}

		public int		touchId;
		public Vector2	posTap;
		public Vector2	posNow;
		public bool		isGesture;
	}
#endregion

#region 外部インターフェース
	/*
		@ brief リスナを登録
	*/
	public void SetListener( GMPuzzlePointingDeviceListener listener )
	{
		this.listener = listener;
	}
#endregion

	/*
		@brief リスナインターフェース
	 */
	public interface GMPuzzlePointingDeviceListener
	{
		void onTap( int id, float x, float y );
		void onDrag( int id, float x, float y, ref Vector2 vec );
		void onRelease( int id, float x, float y, ref Vector2 vec );

		void onZoom( bool is_release, float rate );
		void onRotate( bool is_release, float sin_t, float cos_t );
	}


#region 継承クラスからのインターフェース	
	protected void pointTap( int id, float x, float y )
	{
		touchInfo[id] = new TouchInfo( id, x, y );

		Vector2 vec = new Vector2();
		// A tap that starts a gesture only records the base vector and sends no onTap.
		if( getVector( id, out vec ) )
		{
			// ひとまずジェスチャのベーステーブルにしとく
			gestureVector = vec;
		}
		else
		{
			// ふつーのタップ
			listener.onTap( id, x, y );
		}
	}

	protected void pointDrag( int id, float x, float y )
	{
		// Drags for an id with no recorded tap are ignored.
		if( touchInfo[id] == null ){ return; }

		touchInfo[id].SetPos( x, y );

		if( checkGesture( false, id, x, y ) ){ return; }

		// 通常ドラッグ
		if( !touchInfo[id].isGesture )
		{
			Vector2 vec = new Vector2();
			touchInfo[id].GetVec( out vec );
			listener.onDrag( id, x, y, ref vec );
		}
	}

	protected void pointRelease( int id, float x, float y )
	{
		// ジェスチャチェックの前にジェスチャ情報を失うタッチがあれば
		// それを処理する

		if( checkGesture( true, id, x, y ) )
		{ 
			// The slot is cleared on both paths so the id can tap again.
			touchInfo[id] = null;
			return;
		}

		// 通常リリース
		if( !touchInfo[id].isGesture )
		{
			Vector2 vec = new Vector2();
			touchInfo[id].GetVec( out vec );
			listener.onRelease( id, x, y, ref vec );
		}
		touchInfo[id] = null;
	}
#endregion

	private bool checkGesture( bool is_release, int id, float x, float y )
	{
		Vector2 vec = new Vector2();

		// 特定のタッチについてベクトルが取得できるなら
		// ジェスチャしていると判別
		if( !getVector( id, out vec ) )
		{
			return false;
		}

		Vector3 G = new Vector3( gestureVector.x, gestureVector.y, 0.0f );
		Vector3 V = new Vector3( vec.x, vec.y, 0.0f );

		// 回転
		float cos_t =  Vector3.Dot( G, V );
		// The dot and cross z of the old and new vectors give cos and sin scaled by both lengths.
		// For (1,0) followed by (0,1) they are 0 and 1, a quarter turn.
		float sin_t = Vector3.Cross( G, V ).z;
		listener.onRotate( is_release, sin_t, cos_t );

		// 拡大縮小			
		float rate = Vector2.Distance( vec, Vector2.zero ) / Vector2.Distance( gestureVector, Vector2.zero );
		listener.onZoom( is_release, rate );

		// Each step is compared with the previous step, not with the starting vector.
		gestureVector = vec;

		return true;
	}
}
