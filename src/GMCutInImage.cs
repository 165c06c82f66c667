/*
 * A UI Graphic that draws its sprite's texture clipped to one side of a slash line. SetSlash
 * builds an ordered vertex list and marks the mesh dirty. The list holds the rect corners that lie
 * ahead of point p0 along direction v0, plus the two points where the line through p0 meets the
 * rect edge. GenerateSprite turns that list into a triangle strip, and a null list falls back to
 * the full rectangle.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class GMCutInImage : Graphic
{
	/** 初期設定するスプライト */
	[SerializeField]
	private Sprite sprite_;

	class Vert
	{
		public Vector2 pos = new Vector2();
		public Vector2 uv = new Vector2();
		public float dist = 0f;

		public Vert(Vector2 pos, Vector2 uv, float dist)
		{
			this.pos = pos;
			this.uv = uv;
			this.dist = dist;
		}
	}

	private List<Vert> lstVert = null;

	// テクスチャのプロパティ
	public override Texture mainTexture
	{
		get { return sprite_ ? sprite_.texture : base.mainTexture; }
	}

	public void SetSlash(Vector2 p0, Vector2 v0)
	{
		float vlen = v0.x * v0.x + v0.y * v0.y;
		// A zero direction cannot define a side, so the whole rectangle is drawn.
		if(vlen == 0f)
		{
			lstVert = makeDefaultList();
			SetVerticesDirty();
			return;
		}

		Vector2 cross_vec = new Vector2(-v0.y, v0.x).normalized;

		Vector2 size = rectTransform.sizeDelta/2f;
		List<Vert> lstTmp = new List<Vert>();
		for(int y = 0; y < 2; y++)
		{
			float signy = y == 0 ? -1f : 1f;
			for(int x = 0; x < 2; x++)
			{
				float signx = x == 0 ? -1f : 1f;
				Vector2 p = new Vector2(size.x * signx, size.y * signy);
				Vector2 v1 = p - p0;
				float dot = Vector2.Dot(v1, v0);
				// Corners behind the line or exactly on it are dropped, and the kept ones carry
				// their distance ahead of it.
				if(dot <= 0f) continue;

				Vector2 uv = new Vector2(x, y);
				Vert vt = new Vert(p, uv, dot);
				lstTmp.Add(vt);
			}
		}

		// When all four corners are kept the line misses the rect, and the corner order already
		// forms the two-triangle full quad. When none are kept the list is empty, so nothing is
		// drawn.
		if(lstTmp.Count == 4 || lstTmp.Count == 0)
		{
			lstVert = lstTmp;
			SetVerticesDirty();
			return;
		}

		// Sorted farthest first, so the last entry is the kept corner nearest the line.
		lstTmp.Sort(comp);

		Vector2 p1 = new Vector2();
		Vector2 p2 = new Vector2();
		if(Mathf.Abs(cross_vec.x) > Mathf.Abs(cross_vec.y))
		{
			p1 = calcXline(cross_vec, size, p0, 1f);
			p2 = calcXline(cross_vec, size, p0, -1f);
		}
		else
		{
			p1 = calcYline(cross_vec, size, p0, 1f);
			p2 = calcYline(cross_vec, size, p0, -1f);
		}

		Vector2 uv1 = calcUV(p1, size);
		Vector2 uv2 = calcUV(p2, size);
		// The intersection nearer to this closest corner is appended last, which decides how the
		// strip's final triangles join the corners to the cut.
		Vert vert1 = lstTmp[lstTmp.Count - 1];
		float dist1 = Vector2.Distance(vert1.pos, p1);
		float dist2 = Vector2.Distance(vert1.pos, p2);
		Vert vert_p1 = new Vert(p1, uv1, 0f);
		Vert vert_p2 = new Vert(p2, uv2, 0f);
		//何かしらでタイミングがずれているようだから、
		//ここ1回こっきりで
		//1, 2の順を決めなければ、結果がおかしくなる
		if(dist1 > dist2)
		{
			lstTmp.Add(vert_p1);
			lstTmp.Add(vert_p2);
		}
		else
		{
			lstTmp.Add(vert_p2);
			lstTmp.Add(vert_p1);
		}

		lstVert = lstTmp;
		SetVerticesDirty();
	}

	private Vector2 calcUV(Vector2 p, Vector2 siz)
	{
		// Maps a position in -siz..siz to 0..1; for example, p = (siz.x, 0) gives (1, 0.5).
		Vector2 c = (p + siz)/2;
		Vector2 uv = new Vector2(c.x/siz.x, c.y/siz.y);
		return uv;
	}

	private Vector2 calcXline(Vector2 vl, Vector2 siz, Vector2 p0, float sign)
	{
		float x = siz.x * sign;
		// This is the point on the vertical edge x = ±siz.x. If it falls past the top or bottom,
		// the line meets the horizontal edge on that side instead.
		float y = vl.y*(x - p0.x)/vl.x + p0.y;
		float a = Mathf.Abs(y);
		if(a <= siz.y) return new Vector2(x, y);

		sign = a == 0f ? 1f : y/a;
		return calcYline(vl, siz, p0, sign);
	}

	private Vector2 calcYline(Vector2 vl, Vector2 siz, Vector2 p0, float sign)
	{
		float y = siz.y * sign;
		float x = vl.x*(y - p0.y)/vl.y + p0.x;
		float a = Mathf.Abs(x);
		if(a <= siz.x) return new Vector2(x, y);

		sign = a == 0f ? 1f : x/a;
		return calcXline(vl, siz, p0, sign);
	}

	private List<Vert> makeDefaultList()
	{
		List<Vert> lstTmp = new List<Vert>();
		Vector2 size = rectTransform.sizeDelta/2f;
		for(int y = 0; y < 2; y++)
		{
			float signy = y == 0 ? -1f : 1f;
			for(int x = 0; x < 2; x++)
			{
				float signx = x == 0 ? -1f : 1f;
				Vector2 p = new Vector2(size.x * signx, size.y * signy);
				float dot = 0f;
				Vector2 uv = new Vector2(x, y);
				Vert vt = new Vert(p, uv, dot);
				lstTmp.Add(vt);
			}
		}

		return lstTmp;
	}

	private int comp(Vert x, Vert y)
	{
		if(x.dist > y.dist) return -1;
		if(x.dist < y.dist) return  1;
		return 0;
	}

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
		GenerateSprite(vh);
	}

	protected void GenerateSprite(VertexHelper vh)
	{
		if(lstVert == null)
		{
			lstVert = makeDefaultList();
		}

		if(lstVert.Count == 0) return;

		List<UIVertex> lstUIV = new List<UIVertex>();
		// Consecutive triples (n, n+1, n+2) form a strip, so 3, 4 or 5 vertices give 1, 2 or 3
		// triangles, each tinted with the Graphic's color.
		for(int n = 0; n < lstVert.Count - 2; n++)
		{
			var vertexs = new UIVertex[3];
			vertexs[0].position	= lstVert[n	].pos;
			vertexs[0].uv0		= lstVert[n	].uv;
			vertexs[0].color	= color;

			vertexs[1].position	= lstVert[n+1	].pos;
			vertexs[1].uv0		= lstVert[n+1	].uv;
			vertexs[1].color	= color;

			vertexs[2].position	= lstVert[n+2	].pos;
			vertexs[2].uv0		= lstVert[n+2	].uv;
			vertexs[2].color	= color;

			lstUIV.Add(vertexs[0]);
			lstUIV.Add(vertexs[1]);
			lstUIV.Add(vertexs[2]);
		}

		vh.AddUIVertexTriangleStream(lstUIV);
	}
}
