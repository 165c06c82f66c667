/*
 * Builds the right wall plane, mirroring the left wall. Prepare takes the wall's four outer
 * corners from the grid. CreatePlane tiles the item's rwall pattern with its overlap into one
 * texture. CreateEdge adds a thickness face down the wall's right side and a strip along its top,
 * offset toward +x instead of -x.
 */
using UnityEngine;

public class RoomPlaneRWall : RoomPlaneBase
{
	protected override string planeName{ get{ return "PlaneRWall"; } }

	public override void Prepare(RoomContext context)
	{
		base.Prepare(context);
		RoomGridWallManager wallManager = this.context.gridWallManager;
		RoomGridWall wallRSideLeftTop = wallManager.GetRSideLeftTop();
		RoomGridWall wallRSideRightTop = wallManager.GetRSideRightTop();
		RoomGridWall wallRSideRightBottom = wallManager.GetRSideRightBottom();
		RoomGridWall wallRSideLeftBottom = wallManager.GetRSideLeftBottom();
		// This order matches the default quad UVs: left-top, right-top, right-bottom, left-bottom.
		this.planeVertices = new Vector3[]{
			wallRSideLeftTop.GetLeftTop(),// 左上
			wallRSideRightTop.GetRightTop(),// 右上
			wallRSideRightBottom.GetRightBottom(),// 右下
			wallRSideLeftBottom.GetLeftBottom(),// 左下
		};
	}

	public override void CreatePlane()
	{
		base.CreatePlane();
		RoomPlaneData planeData = new RoomPlaneData("Plane");
		planeData.SetDrawOrder(-10);
		planeData.SetDefaultPrimitive();// UV／インデックス情報
		planeData.vertices = this.planeVertices;// 座標情報
		this.planeMaterial = new Material(Shader.Find(this.shaderPath));
		// RWALLテクスチャはリファレンス情報から
		RoomAssets assets = RoomResourcesCache.instance.Get<RoomAssets>(this.itemId.ToString(), "reference");
		Texture2D patternTexture = assets.GetTexture("rwall_pattern");
		Texture2D overlapTexture = assets.GetTexture("rwall_overlap");
		// リピート＋オーバーラップテクスチャ
		Texture2D mixedWallTexture = null;
		this.CreateMixedWallTexture(out mixedWallTexture, patternTexture, overlapTexture);
		this.planeMaterial.SetTexture("_MainTex", mixedWallTexture);
		planeData.SetMaterial(this.planeMaterial);
		this.planeDrawer.Prepare(planeData);
	}

	public override void CreateEdge(Material edgeMaterial, System.Collections.Generic.Dictionary<string, Rect> edgeInfoHash)
	{
		base.CreateEdge(edgeMaterial, edgeInfoHash);
		float edgeThick = this.context.displayScale.planeEdgeThick;
		RoomPlaneData planeData = new RoomPlaneData("Edge");
		planeData.SetMaterial(edgeMaterial);
		// エッジの厚さを出すためのベクトル
		Vector2 vectorEdge;
		// Same direction as the left wall: the normalised half grid image size. Example: (128,64)
		// gives about (0.894,0.447).
		vectorEdge.x = this.context.gridUnit.imageSize.x * 0.5f;
		vectorEdge.y = this.context.gridUnit.imageSize.y * 0.5f;
		vectorEdge.Normalize();
		// Right
		planeData.vertices = new Vector3[8];
		// The right face starts at the right-top corner. It reaches down to the right-bottom
		// corner lowered by edgeThick, then is pushed right and upward along vectorEdge.
		planeData.vertices[0].Set(this.planeVertices[1].x, this.planeVertices[1].y, 0);
		planeData.vertices[1].Set(this.planeVertices[2].x, this.planeVertices[2].y - edgeThick, 0);
		planeData.vertices[2].Set(planeData.vertices[1].x + (vectorEdge.x * edgeThick), planeData.vertices[1].y + (vectorEdge.y * edgeThick), 0);
		planeData.vertices[3].Set(this.planeVertices[1].x + (vectorEdge.x * edgeThick), this.planeVertices[1].y + (vectorEdge.y * edgeThick), 0);
		// Top
		planeData.vertices[4].Set(this.planeVertices[0].x, this.planeVertices[0].y, 0);
		planeData.vertices[5].Set(this.planeVertices[1].x, this.planeVertices[1].y, 0);
		planeData.vertices[6].Set(planeData.vertices[3].x, planeData.vertices[3].y, 0);
		planeData.vertices[7].Set(this.planeVertices[0].x, this.planeVertices[0].y + edgeThick, 0);
		// UV
		this.CreateEdgeUvs(out planeData.uvs, edgeMaterial.mainTexture.width, edgeMaterial.mainTexture.height, edgeInfoHash["rwall_edge1"], edgeInfoHash["rwall_edge2"]);
		// triangles
		planeData.triangles = new [] {
			2, 1, 0, 
			2, 0, 3,
			6, 5, 4, 
			6, 4, 7
		};
		this.edgeDrawer.Prepare(planeData);
	}
}
