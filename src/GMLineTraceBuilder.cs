/*
 * Builds the line-trace course by placing preset piece layouts: CreateCourse finds the grid's
 * centre and calls CreateArea once for each quarter turn from 0 to 3, so four areas are placed
 * around the same centre. Each area lays one randomly chosen core layout at the centre and three
 * randomly chosen edge layouts at offsets turned by the area's quarter turn. Each layout entry is
 * a Factory holding a local offset, a scale and a quarter-turn count. Its build method turns that
 * offset by the layout's rotation, adds the layout origin and sums both rotations, and the
 * subclass creates the matching course-info object. CreateBlock then appends that object to the
 * shared context's course in array order.
 */
using UnityEngine;

public class GMLineTraceBuilder
{
	/// <summary>
	/// Shared with every piece built here; its courseInfo receives each created piece.
	/// </summary>
	GMLineTraceContext context;

	// 面に貼る四角いブロック
	private Factory[][] lstCoreBlock = new Factory[][]{
		new Factory[]{	// パターン0
			new Straight(0f, 320f, 1, 1, 1),
			new HalfCircle(160f, 480f, -1, 1, 0),
			new Bow1(160f, 480f, 1, 1, 0),
			new HalfCircle(320f, 320f, -1, 1, 1),
			new Straight(480f, 480f, 1, 1, 0),
			new Slash(320f, 640f, 1, 1, 0),
			new Slash(640f, 320f, -1, 1, 0),
			new Straight(320f, 160f, 1, 1, 1),
			new Straight(320f, 160f, 1, 1, 0),
		},
		new Factory[]{	// パターン1
			new Bow2(0f, 320f, 1, 1, 1),
			new HalfCircle(160f, 480f, 1, 1, 1),
			new Straight(320f, 480f, 1, 1, 1),
			new Slash(320f, 640f, 1, 1, 0),
			new Straight(320f, 160f, 1, 1, 0),
			new Slash(160f, 320f, 1, 1, 0),
			new Straight(160f, 320f, 1, 1, 1),
			new HalfCircle(320f, 320f, -1, 1, 1),
			new Straight(480f, 320f, 1, 1, 1),
		},
		new Factory[]{	// パターン2
			new Straight(0f, 320f, 1, 1, 1),
			new Straight(160f, 480f, 1, 1, 0),
			new Straight(160f, 480f, 1, 1, 1),
			new Straight(320f, 640f, 1, 1, 0),
			new Straight(320f, 160f, 1, 1, 0),
			new Straight(160f, 160f, 1, 1, 1),
			new Slash(320f, 320f, -1, 1, 0),
			new Slash(480f, 480f, -1, 1, 0),
			new Straight(480f, 480f, 1, 1, 0),
			new Straight(480f, 320f, 1, 1, 1),
		},
	};

	// 面と面を繋げるブロック
	private Factory[][] lstEdgeBlock = new Factory[][]{
		new Factory[]{	// パターン0
			new Slash(160f, 160f, 1, 1, 0),
			new Straight(160f, 320f, 1, 1, 0),
			new HalfCircle(160f, 320f, 1, 1, 0),
			new HalfCircle(160f, 320f, -1, 1, 0),
			new Straight( 160f, 480f, 1, 1, 0),
			new Bow1(160f, 480f, 1, 1, 0),
			new HairPin(320f, 320f, -1, 1, 1),
			new Bow2(320f, 480f, 1, 1, 0),
			new HalfCircle(320f, 480f, 1, 1, 1),
			new Slash(480f, 480f, 1, 1, 0),
		},
		new Factory[]{	// パターン1
			new Straight(320f, 160f, 1, 1, 0),
			new Straight(160f, 160f, 1, 1, 1),
			new Straight(160f, 320f, 1, 1, 0),
			new Straight(160f, 480f, 1, 1, 0),
			new HalfCircle(160f, 480f, 1, 1, 1),
			new Straight(320f, 480f, 1, 1, 0),
			new HalfCircle(320f, 320f, -1, 1, 1),
			new Straight(480f, 320f, 1, 1, 1),
		},
		new Factory[]{	// パターン2
			new Straight(320f, 160f, 1, 1, 0),
			new Slash(160f, 320f, 1, 1, 0),
			new Straight(160f, 480f, 1, 1, 0),
			new Straight(160f, 480f, 1, 1, 1),
			new Slash(320f, 480f, 1, 1, 0),
			new Straight(480f, 320f, 1, 1, 1),
		},
	};


	public GMLineTraceBuilder(GMLineTraceContext context)
	{
		this.context = context;
	}

	/// <summary>
	/// Builds each factory's piece relative to origin, turned by nrot quarter turns, and adds the
	/// pieces to the course in array order; an empty array adds nothing.
	/// </summary>
	private void CreateBlock(Vector2 origin, int nrot, Factory[] arrFactory)
	{
		foreach(Factory item in arrFactory)
		{
			GMLineTraceCourseInfo info = item.build(context, origin, nrot);
			context.courseInfo.AddInfo(info);
		}
	}

	private void CreateArea(Vector2 center, int nrot)
	{
		// nrot quarter turns in radians; q uses the half-angle form of a rotation about z, e.g.
		// nrot 1 gives rot π/2 and sin = cos ≈ 0.707, turning (0, 640) into (-640, 0).
		float rot = (Mathf.PI * nrot) / 2f;
		float sin = Mathf.Sin(rot / 2);
		float cos = Mathf.Cos(rot / 2);
		Quaternion q = new Quaternion(0.0f, 0.0f, sin, cos);

		// Random.Range with int arguments excludes the upper bound, so with three patterns the
		// index is 0, 1 or 2.
		int idxCore = Random.Range(0, lstCoreBlock.Length);
		CreateBlock(center, nrot, lstCoreBlock[idxCore]); // center はローカル座標系で与えられる

		// 中心周り３辺作る
		for(int i=0; i<3; i++)
		{
			// Each of the three sides draws its edge pattern independently, so the same pattern
			// can repeat.
			int idxSide = Random.Range(0, lstEdgeBlock.Length);

			// どの方向から来たか関係なく上から順(かわせみ号から時計回りと同じ)
			int nnrot = (4-i)%4;
			// Unturned offsets from the centre for sides 0, 1 and 2 are (0, 640), (640, 1280) and
			// (1280, 640); their own turns nnrot are 0, 3 and 2.
			float y = 0f;
			float x = 0f;
			switch(i)
			{
				case 0: 
					x = 0f; 
					y = 320*2; 
					break;
				case 1: 
					x = 320*2; 
					y = 320*4; 
					break;
				case 2: 
					x = 320*4; 
					y = 320*2; 
					break;
			}
			// The side offset is turned by the area's rotation before the centre is added, so all
			// three edges turn together with the area.
			Vector2 edgeorigin = center + (Vector2)(q * new Vector3(x, y, 0) );

			// Area and side turns are summed modulo 4 to stay within 0 to 3, e.g. nrot 3 with side
			// 1 (nnrot 3) gives 2.
			CreateBlock(edgeorigin, (nrot+nnrot)%4, lstEdgeBlock[idxSide] );
		}

	}

	public void CreateCourse()
	{
		// Cells are taken as 320 units wide, so a 10 by 6 grid gives the centre (1600, 960).
		float x = context.courseInfo.gridWidth * 320f / 2f;
		float y = context.courseInfo.gridHeight * 320f / 2f;
		
		// One area per quarter turn, all sharing the same centre; each CreateArea call draws its
		// own random patterns.
		for(int i=0; i<4; i++)
		{
			CreateArea( new Vector2(x, y), i );
		}
	}

	/// <summary>
	/// Local placement of one piece inside a layout; subclasses only choose which course-info type
	/// create returns.
	/// </summary>
	private abstract class Factory
	{
		private Vector2 pos = Vector2.zero;
		private Vector2 scale = Vector2.one;
		private float rot;

		/// <summary>
		/// nrot is stored as radians (nrot × π/2); sx and sy become the scale passed unchanged to
		/// create.
		/// </summary>
		public Factory(float x, float y, int sx, int sy, int nrot)
		{
			pos = new Vector2(x, y);
			scale = new Vector2(sx, sy);
			rot = Mathf.PI * nrot / 2;
		}

		public GMLineTraceCourseInfo build(GMLineTraceContext context, Vector2 origin, int nrot)
		{
			// Same half-angle z rotation as CreateArea, e.g. pos (0, 320) with nrot 2 becomes
			// about (0, -320); the final rotation is nrot × π/2 plus the piece's own.
			float rot = (Mathf.PI/2f) * nrot;
			float sin = Mathf.Sin(rot / 2);
			float cos = Mathf.Cos(rot / 2);
			Quaternion q = new Quaternion(0.0f, 0.0f, sin, cos);
			
			Vector2 dpos = (Vector2)(q * (Vector3)pos);
			
			return create(context, origin + dpos, scale, rot + this.rot);
		}
		
		protected abstract GMLineTraceCourseInfo create(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot);
	}

	#region Core Items
	/// <summary>
	/// Straight through Saw2 differ only in the course-info type they construct.
	/// </summary>
	private class Straight : Factory
	{
		public Straight(float x, float y, int sx, int sy, int nrot):base(x, y, sx, sy, nrot){}
		
		protected override  GMLineTraceCourseInfo create(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot) 
		{
			return new GMLineTraceCourseInfoStraight(context, pos, scale, rot);
		}
	}

	private class Slash : Factory
	{
		public Slash(float x, float y, int sx, int sy, int nrot):base(x, y, sx, sy, nrot){}
		
		protected override  GMLineTraceCourseInfo create(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot)
		{
			return new GMLineTraceCourseInfoSlash(context, pos, scale, rot);
		}
	}

	private class Bow1 : Factory
	{
		public Bow1(float x, float y, int sx, int sy, int nrot):base(x, y, sx, sy, nrot){}
		
		protected override  GMLineTraceCourseInfo create(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot)
		{
			return new GMLineTraceCourseInfoBow1(context, pos, scale, rot);
		}
	}

	private class Bow2 : Factory
	{
		public Bow2(float x, float y, int sx, int sy, int nrot):base(x, y, sx, sy, nrot){}
		
		protected override  GMLineTraceCourseInfo create(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot)
		{
			return new GMLineTraceCourseInfoBow2(context, pos, scale, rot);
		}
	}

	private class HairPin : Factory
	{
		public HairPin(float x, float y, int sx, int sy, int nrot):base(x, y, sx, sy, nrot){}
		
		protected override  GMLineTraceCourseInfo create(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot)
		{
			return new GMLineTraceCourseInfoHairpin(context, pos, scale, rot);
		}
	}

	private class HalfCircle : Factory
	{
		public HalfCircle(float x, float y, int sx, int sy, int nrot):base(x, y, sx, sy, nrot){}
		
		protected override  GMLineTraceCourseInfo create(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot)
		{
			return new GMLineTraceCourseInfoHalfCircle(context, pos, scale, rot);
		}
	}

	private class Saw1 : Factory
	{
		public Saw1(float x, float y, int sx, int sy, int nrot):base(x, y, sx, sy, nrot){}
		
		protected override  GMLineTraceCourseInfo create(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot)
		{
			return new GMLineTraceCourseInfoSaw1(context, pos, scale, rot);
		}
	}

	private class Saw2 : Factory
	{
		public Saw2(float x, float y, int sx, int sy, int nrot):base(x, y, sx, sy, nrot){}
		
		protected override  GMLineTraceCourseInfo create(GMLineTraceContext context, Vector2 pos, Vector2 scale, float rot)
		{ 
			return new GMLineTraceCourseInfoSaw2(context, pos, scale, rot);
		}
	}
	#endregion
}
