/*
 * Builds a zigzag course from blocks held in a ring of ten slots, and records every generated
 * block in a linked-list history so that a later run can replay the same sequence.
 * InitialBuildCourse empties the ring and fills nine slots. Each AddBlock then writes the slot at
 * the cursor, deleting any block already there, and places the new block at the previous slot's
 * NextPosition. In replay mode, blocks come from the history cursor with their recorded ids
 * instead of being chosen at random. MoveBlocks shifts every live block, and GetPosition and
 * ResetBlocks look blocks up by id in the ring.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ジグザククラス作成
/// </summary>
public class GMZigZagCourseBuilder {

	/// <summary>
	/// 表示上のブロック数
	/// </summary>
	private const int QUEUE_SIZE = 10;


	/// <summary>
	/// 生成されたアイテム履歴
	/// </summary>
	private LinkedList<GMZigZagCourseItem> itemHistory = new LinkedList<GMZigZagCourseItem>();

	/// <summary>
	/// 生成されたアイテム履歴のカーソル
	/// </summary>
	private LinkedListNode<GMZigZagCourseItem> historyCursor;

	/// <summary>
	/// 表示用のキュー
	/// </summary>
	private GMZigZagCourseItem[] itemQueue = new GMZigZagCourseItem[QUEUE_SIZE];
	/// <summary>
	/// 表示用のキューのカーソル
	/// </summary>
	private int queue_cursor;

	/// <summary>
	/// ブロックの基準位置
	/// </summary>
	private Vector3 startPosition = new Vector3();

	/// <summary>
	/// ブロックの移動量
	/// </summary>
	private Vector3 movement = new Vector3();

	// prefab関連
	private GameObject objParent, prefabCube, prefabLoop;

	private GMZigZagContext context;

	private int blockIdSeed;

	public GMZigZagCourseBuilder( GameObject objParent, GameObject prefabCube, GameObject prefabLoop, Vector3 startPos ) {
		this.startPosition = startPos;
		this.objParent = objParent;
		this.prefabCube = prefabCube;
		this.prefabLoop = prefabLoop;

		blockIdSeed = 0;
	}

	public void SetContext( GMZigZagContext context ) {
		this.context = context;
	}

	/// <summary>
	/// 様々あるブロック種類
	/// </summary>
	enum TYPE_ID {
		STRAIGHT,
		BOX,
		T_ROUTE,
		LOOP,
		MAX
	};


	/// <summary>
	/// 内部アイテム履歴の初期化
	/// </summary>
	private void InitHistory() {
		itemHistory.Clear();
	}

	/// <summary>
	/// 表示キューの削除
	/// </summary>
	private void ClearQueue() {
		for ( int i = 0; i < QUEUE_SIZE; i++ ) {
			if ( itemQueue[i] != null ) {
				itemQueue[i].Delete();
			}
			itemQueue[i] = null;
		}
	}

	/// <summary>
	/// 初回構築
	/// </summary>
	public void InitialBuildCourse( bool is_replay ) {
		// A replay keeps the history so that the same block objects come back in the same order.
		if ( !is_replay ) {
			InitHistory();
		}
		ClearQueue();

		historyCursor = itemHistory.First;
		queue_cursor = 0;

		bool is_first = true;
		// This creates QUEUE_SIZE - 1 = 9 blocks, so the cursor ends at slot 9. The first AddBlock
		// fills that empty slot, and later calls overwrite the oldest slot, starting with slot 0.
		for ( int i = 0; i < QUEUE_SIZE - 1; i++ ) {
			createBlock( is_replay, is_first );
			is_first = false;
		}

	}

	/// <summary>
	/// ブロックを作成
	/// </summary>
	private void createBlock( bool is_replay, bool is_first = false ) {
		// This is the slot just behind the cursor. For cursor 0, indexOffset(0, -1) gives 9, which
		// is null on the first build, so the block starts at startPosition.
		var prev = itemQueue[indexOffset( queue_cursor, -1 )];
		var pos = prev == null ? startPosition : prev.NextPosition();
		// With no previous block, both directions fall back to the DIR enum value 1.
		var next_direction = (GMZigZagCourseItem.DIR)( prev == null ? 1 : (int)prev.NextDirection() );
		var direction = (GMZigZagCourseItem.DIR)( prev == null ? 1 : (int)prev.direction );

		// 今のキューにあったブロックを削除
		// ブロック削除
		if ( itemQueue[queue_cursor] != null ) {
			itemQueue[queue_cursor].Delete();
			itemQueue[queue_cursor] = null;
		}
			
		// Replay reuses the recorded item objects themselves, so the history must hold an entry
		// for every block requested.
		var obj = is_replay ? historyCursor.Value : newBlock( next_direction, is_first );

		// The pre-increment gives fresh blocks the ids 1, 2, 3 and so on, while replayed blocks
		// keep the id recorded for them.
		int blockId = is_replay ? obj.blockId : ( ++blockIdSeed );
		obj.CreateItem( context, direction, pos, objParent, blockId );
		itemQueue[queue_cursor] = obj;

		queue_cursor = indexOffset( queue_cursor, 1 );


		if ( is_replay ) {
			historyCursor = historyCursor.Next;
		}
		else {
			itemHistory.AddLast( obj );
		}
	}

	/// <summary>
	/// ブロックのインスタンスを作成
	/// </summary>
	private GMZigZagCourseItem newBlock( GMZigZagCourseItem.DIR direction, bool is_first = false ) {
		// 最初のブロック
		if ( is_first ) {
			return new GMZigZagCourseStart( prefabCube, GMZigZagCourseItem.DIR.RIGHT );
		}

		// Random.Range with int arguments excludes the upper bound, so this yields 0 to 3 and MAX
		// is never drawn.
		int number = Random.Range( 0, (int)TYPE_ID.MAX );
		switch ( number ) {
			case (int)TYPE_ID.STRAIGHT:
				return new GMZigZagCourseStraight( prefabCube, direction );
			case (int)TYPE_ID.BOX:
				return new GMZigZagCourseBox( prefabCube, direction );
			case (int)TYPE_ID.T_ROUTE:
				return new GMZigZagCourseT_Route( prefabCube, direction );
			case (int)TYPE_ID.LOOP:
				return new GMZigZagCourseLoop( prefabLoop, direction );
			default:
				return new GMZigZagCourseStraight( prefabCube, direction );
		}
	}

	/// <summary>
	/// キューにあるブロックの移動
	/// </summary>
	public void MoveBlocks( Vector3 movement ) {
		// The value is stored so that GetMove returns the most recent movement passed in.
		this.movement = movement;
		for ( int i = 0; i < QUEUE_SIZE; i++ ) {
			if ( itemQueue[i] == null ) {
				continue;
			}
			itemQueue[i].Move( movement );
		}
	}

	// 累積移動量を取得
	public Vector3 GetMove() {
		return movement;
	}

	/// <summary>
	/// ブロックの座標を取得
	/// </summary>
	public Vector3 GetPosition( int blockId ) {
		for ( int i = 0; i < QUEUE_SIZE; i++ ) {
			if ( itemQueue[i] == null ) {
				continue;
			}
			if ( itemQueue[i].blockId == blockId ) {
				return itemQueue[i].Pos();
			}
		}

		// When the id is not in the ring, this returns the origin, which callers cannot tell apart
		// from a block that really sits at the origin.
		return Vector3.zero;
	}


	/// <summary>
	/// ブロックの位置をリセットする
	/// </summary>
	public void ResetBlocks( int blockId ) {
		GMZigZagCourseItem objItem = null;

		// If several slots share the id, the last match in index order wins.
		for ( int i = 0; i < QUEUE_SIZE; i++ ) {
			if ( itemQueue[i] == null ) {
				continue;
			}
			if ( itemQueue[i].blockId == blockId ) {
				objItem = itemQueue[i];
			}
		}

		if ( objItem == null ) {
			return;
		}

		// The block's position shifted by (0, +0.5, -√2) becomes the movement applied to every
		// block in the ring.
		var obj_pos = objItem.Pos() - new Vector3( 0.0f, -0.5f, Mathf.Sqrt( 2 ) );
		MoveBlocks( obj_pos );
	}

	/// <summary>
	/// 次のブロックを作成する
	/// </summary>
	public void AddBlock( bool is_replay ) {
		createBlock( is_replay );
	}

	/// <summary>
	/// キューのインデックスを計算
	/// </summary>
	private int indexOffset( int index, int offset ) {
		// Examples: index 3 with offset 1 gives (10+3+1)%10 = 4, and index 0 with offset -1 gives
		// (10+0-1)%10 = 9. Since offset % QUEUE_SIZE stays within -9..9, the sum is never
		// negative.
		return ( QUEUE_SIZE + index + offset % QUEUE_SIZE ) % QUEUE_SIZE;
	}
}
