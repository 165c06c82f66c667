/*
 * Builds one course item shaped as a hollow rectangle of cubes, with random width and height from
 * 5 to 9. A bottom row and a top row each hold width cubes, and two side columns fill only the
 * rows between them. Each cube gets the context, the block id, a priority, a start flag and a
 * player direction. The bottom row, the top row and each column carry one item near their middle,
 * and good and bad items land on opposite sides. NextLocalPosition gives the offset where the
 * following item begins.
 */
using UnityEngine;

public class GMZigZagCourseBox : GMZigZagCourseItem
{
	private Vector3 horizontal = new Vector3();
	private Vector3 vertical = new Vector3();
	private int width;
	private int height;
	
	private bool is_under_good;
	private int[] good_itemId = new int[2];
	private int[] bad_itemId = new int[2];
	
	public GMZigZagCourseBox(GameObject prefab, DIR direction) : base(prefab, direction)
	{
		// The integer overload of Random.Range excludes its upper bound, so the result is 5 to 9.
		this.width = UnityEngine.Random.Range(5, 10);
		this.height = UnityEngine.Random.Range(5, 10);

		this.horizontal = (direction == DIR.RIGHT) ? Vector3.right : Vector3.left;
		vertical = Vector3.forward;
		// A coin flip that decides which side gets the good items; the opposite side of each pair
		// always gets the bad one.
		this.is_under_good = UnityEngine.Random.Range(0, 2) == 0;

		for (int i=0; i<2; i++) {
			this.good_itemId[i] = GetItemId(true);
			this.bad_itemId[i] = GetItemId(false);
		}
	}
	/// <summary>
	/// Points one step past the top-right corner; for example, width 6 and height 7 give (±5, 0,
	/// 7).
	/// </summary>
	protected override Vector3 NextLocalPosition() {
		return 
			this.horizontal * (this.width - 1) +
			this.vertical * this.height;
	}
	
	protected override void BuildItem(GMZigZagContext context, DIR prevDir, GameObject block, int blockId) {
		
		// A quaternion (0, sin θ, 0, cos θ) turns by 2θ, so this is a 90° yaw. Its sign follows
		// the direction, and only the row cubes use it.
		var angle = Mathf.PI * 0.25f * (this.direction == DIR.RIGHT ? 1.0f : -1.0f);
		var sin = Mathf.Sin(angle);
		var cos = Mathf.Cos(angle);
		var rot = new Quaternion(0, sin, 0, cos);
		
		var prevPlayerDir = (this.direction == DIR.RIGHT) ? Vector3.right : Vector3.left;
		
		// For example, width 6 gives 3 and width 7 gives 4, which always falls inside the loop
		// ranges.
		int halfWidth 	= (width + 1) / 2;
		int halfHeight	= (height + 1) / 2;
		
		for (int d=0; d<this.width; d++) {
			var cube = oneItem(block, horizontal * d);
			cube.SetContext(context);
			
			cube.priority = (d == 0 || d == this.width - 1) ? 1 : 0;
			cube.isStartCube = (d == 0);
			// The first cube keeps the previous heading only when the previous direction matches
			// this one.
			var playerDir = (d == 0 && prevDir == this.direction)
				? prevPlayerDir
					: Vector3.forward;
			cube.SetPlayerDirection(playerDir);
			cube.SetBlockId(blockId);
			
			if (d == halfWidth) {
				int itemId = (this.is_under_good)? this.good_itemId[0] : this.bad_itemId[0];
				cube.PutItem(itemId);
			}
			SetMark (cube);
			
			cube.transform.localRotation = rot;
		}
		
		for (int d=0; d<this.width; d++) {
			var cube = oneItem(block, this.vertical * (this.height - 1) + horizontal * d);
			cube.SetContext(context);
			
			cube.priority = (d == 0) ? 1 : 0;
			
			cube.isStartCube = false;
			var playerDir = (d == 0) 
				? this.horizontal
					: (d == this.width - 1) 
						? Vector3.zero
							: Vector3.forward;
			cube.SetPlayerDirection(playerDir);
			cube.SetBlockId(blockId);
			
			if (d == halfWidth) {
				int itemId = (this.is_under_good)? this.bad_itemId[0] : this.good_itemId[0];
				cube.PutItem(itemId);
			}
			SetMark (cube);
			
			cube.transform.localRotation = rot;
		}
		
		// The columns skip 0 and height-1 because the rows already fill those corners.
		for (int d=1; d<height-1; d++) {
			var cube = oneItem(block, this.vertical * d);
			cube.SetContext(context);
			
			cube.priority = 0;
			cube.isStartCube = false;
			
			cube.SetPlayerDirection(this.horizontal);
			cube.SetBlockId(blockId);
			
			if (d == halfHeight) {
				int itemId = (this.is_under_good)? this.bad_itemId[1] : this.good_itemId[1];
				cube.PutItem(itemId);
			}
			SetMark (cube);
		}
		for (int d=1; d<height-1; d++) {
			var cube = oneItem(block, this.vertical * d + this.horizontal * (this.width - 1));
			cube.SetContext(context);
			
			cube.priority = 0;
			cube.isStartCube = false;
			
			cube.SetPlayerDirection(this.horizontal);
			cube.SetBlockId(blockId);
			
			if (d == halfHeight) {
				int itemId = (this.is_under_good)? this.good_itemId[1] : this.bad_itemId[1];
				cube.PutItem(itemId);
			}
			SetMark (cube);
		}
	}
	
	private GMZigZagCube oneItem(GameObject block, Vector3 pos) {
		var go = prefabInstantiate(block, prefab);
		go.transform.localPosition = pos;
		GMZigZagCube cube = go.GetComponent<GMZigZagCube>();

		return cube;
	}
}
