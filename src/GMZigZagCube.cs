/*
 * Attached to each course cube, it holds data set by its owning block: id, speed marker, player
 * direction, level-up flag and parent block. Once the cube scrolls past z < -16, it destroys
 * itself and reports to that block. SetAcceleration adds a marker prefab on top of the cube, and
 * PutItem spawns a pickup item above it.
 */
using UnityEngine;

public class GMZigZagCube : MonoBehaviour {

	public int priority;

	public bool isStartCube;
	public bool isDelete;

	public Vector3 playerDirection { get; private set; }

	public GMZigZagCourseItem.SPEED speed { get; private set; }

	// ブロック本人がそのブロック配下のキューブか
	public GMZigZagBlockItem blockItem { get; private set; }

	private bool isLevelUp;

	private GMZigZagContext context;

	// 分岐先
	[SerializeField]
	public GameObject specialCourseObj;

	// 分岐の終端記号
	[SerializeField]
	public GameObject specialCourseEndObj;

	[SerializeField]
	private GameObject prefabAcc;

	[SerializeField]
	private GameObject prefabDec;

	[SerializeField]
	private GameObject prefabMask;

	[SerializeField]
	private GameObject[] prefabItem;

	void Awake() {
		blockItem = null;
	}

	public void SetContext( GMZigZagContext context ) {
		this.context = context;
	}

	public void SetBlockItem( GMZigZagBlockItem item ) {
		blockItem = item;
	}

	public void PutItem( int num ) {
		// An index at or beyond the prefab array is ignored and no item is spawned.
		if ( num >= prefabItem.Length ) {
			return;
		}
		var item_obj = GameObject.Instantiate( prefabItem[num] );
		item_obj.GetComponent<GMZigZagItem>().SetContext( context );

		item_obj.transform.parent = transform;
		// The item is placed one local unit above the cube's origin.
		item_obj.transform.localPosition = new Vector3( 0.0f, 1.0f, 0.0f );
	}

	public void SetIsLevelUp( bool isLevelUp ) {
		this.isLevelUp = isLevelUp;
	}

	public bool GetIsLevelUp() {
		bool ret = isLevelUp;
		// This is read-and-clear: the first call after SetIsLevelUp(true) returns true, and later
		// calls return false until the flag is set again.
		isLevelUp = false;
		return ret;
	}

	void Update() {
		// While the game is paused, cubes are not removed even if they are past the cut-off.
		if ( context != null && context.isPause ) {
			return;
		}

		// 一定位置で自発的に削除
		if ( transform.position.z < -16 ) {
			// スタートブロックや親を持たないブロックは削除しない
			if ( isStartCube || blockItem == null ) {
				return;
			}
			// ブロック削除カウンター
			blockItem.AddDeleteCubesCount();
			// ブロック削除
			Destroy( this.gameObject );
		}
	}

	public void SetAcceleration( GMZigZagCourseItem.SPEED speed, bool mask ) {

		// 加速減速指定
		GameObject prefab = null;
		switch ( speed ) {
			case GMZigZagCourseItem.SPEED.NORMAL:
				break;
			case GMZigZagCourseItem.SPEED.ACC:
				prefab = prefabAcc;
				break;
			case GMZigZagCourseItem.SPEED.DEC:
				prefab = prefabDec;
				break;
		}
		// The mask replaces any speed marker in the visuals, but the speed value itself is still
		// recorded below.
		if ( mask ) {
			prefab = prefabMask;
		}
		this.speed = speed;


		// それ用の見た目作成
		if ( prefab == null ) {
			return;
		}

		var obj = prefabInstantiate( this.gameObject, prefab );
		// The marker sits 0.505 local units up. The quaternion (sin45°, 0, 0, cos45°) turns it 90
		// degrees about the local X axis.
		obj.transform.localPosition = Vector3.up * 0.505f;
		var sin_45 = Mathf.Sin( Mathf.PI / 4 );
		var cos_45 = Mathf.Cos( Mathf.PI / 4 );

		obj.transform.localRotation = new Quaternion( sin_45, 0, 0, cos_45 );
	}

	/// <summary>
	/// プレハブ生成
	/// </summary>
	private GameObject prefabInstantiate( GameObject parent, GameObject prefab ) {
		GameObject obj = GameObject.Instantiate( prefab );
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.transform.localRotation = Quaternion.identity;
		return obj;
	}

	public void SetPlayerDirection( Vector3 value ) {
		// Multiplying the matrix by a Vector3 treats it as a direction (w = 0), so the cube's
		// translation is ignored and only its rotation and scale apply before normalizing.
		playerDirection = ( transform.localToWorldMatrix * value ).normalized;
	}

	public int blockId { get; private set; }
	public void SetBlockId( int blockId ) {
		this.blockId = blockId;
	}
}
