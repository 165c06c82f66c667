/*
 * Builds the left wall plane. Prepare takes its four outer corners from the wall grid. CreatePlane
 * fills a quad with a texture made by tiling the item's pattern and blending in its overlap.
 * CreateEdge adds a thickness face down the wall's left side and a strip along its top. The shader
 * is the base default, and textures come from the item's cached "reference" assets.
 */
using UnityEngine;

public class RoomPlaneLWall : RoomPlaneBase
{
	protected override string planeName{ get{ return "PlaneLWall"; } }

	public override void Prepare(RoomContext context)
	{
		base.Prepare(context);
		RoomGridWallManager wallManager = this.context.gridWallManager;
		RoomGridWall wallLSideLeftTop = wallManager.GetLSideLeftTop();
		RoomGridWall wallLSideRightTop = wallManager.GetLSideRightTop();
		RoomGridWall wallLSideRightBottom = wallManager.GetLSideRightBottom();
		RoomGridWall wallLSideLeftBottom = wallManager.GetLSideLeftBottom();
		// This order matches the default quad UVs: left-top, right-top, right-bottom, left-bottom.
		this.planeVertices = new Vector3[]{
			wallLSideLeftTop.GetLeftTop(),// 左上
			wallLSideRightTop.GetRightTop(),// 右上
			wallLSideRightBottom.GetRightBottom(),// 右下
			wallLSideLeftBottom.GetLeftBottom(),// 左下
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
		// LWALLテクスチャはリファレンス情報から
		RoomAssets assets = RoomResourcesCache.instance.Get<RoomAssets>(this.itemId.ToString(), "reference");
		Texture2D patternTexture = assets.GetTexture("lwall_pattern");
		Texture2D overlapTexture = assets.GetTexture("lwall_overlap");
		// リピート＋オーバーラップテクスチャ
		Texture2D mixedWallTexture = null;
		// A new mixed texture is generated on every CreatePlane, sized from the current room
		// width.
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
		// The thickness direction is half the grid image size, normalised. Example: an imageSize
		// of (128,64) becomes (64,32), which normalises to about (0.894,0.447).
		vectorEdge.x = this.context.gridUnit.imageSize.x * 0.5f;
		vectorEdge.y = this.context.gridUnit.imageSize.y * 0.5f;
		vectorEdge.Normalize();
		// Left
		planeData.vertices = new Vector3[8];
		// The left face starts at the top-left corner. It reaches down to the bottom-left corner
		// lowered by edgeThick, matching the depth of the floor's edge faces. It is then pushed
		// outward to the left and upward along vectorEdge.
		planeData.vertices[0].Set(this.planeVertices[0].x, this.planeVertices[0].y, 0);
		planeData.vertices[1].Set(this.planeVertices[3].x, this.planeVertices[3].y - edgeThick, 0);
		planeData.vertices[2].Set(planeData.vertices[1].x - (vectorEdge.x * edgeThick), planeData.vertices[1].y + (vectorEdge.y * edgeThick), 0);
		planeData.vertices[3].Set(this.planeVertices[0].x - (vectorEdge.x * edgeThick), this.planeVertices[0].y + (vectorEdge.y * edgeThick), 0);
		// Top
		planeData.vertices[4].Set(this.planeVertices[1].x, this.planeVertices[1].y, 0);
		planeData.vertices[5].Set(this.planeVertices[0].x, this.planeVertices[0].y, 0);
		planeData.vertices[6].Set(planeData.vertices[3].x, planeData.vertices[3].y, 0);
		planeData.vertices[7].Set(this.planeVertices[1].x, this.planeVertices[1].y + edgeThick, 0);
		// UV
		this.CreateEdgeUvs(out planeData.uvs, edgeMaterial.mainTexture.width, edgeMaterial.mainTexture.height, edgeInfoHash["lwall_edge1"], edgeInfoHash["lwall_edge2"]);
		// triangles
		planeData.triangles = new [] {
			0, 1, 2, 
			2, 3, 0,
			4, 5, 6, 
			6, 7, 4
		};
		// Both faces share one mesh and the packed edge material.
		this.edgeDrawer.Prepare(planeData);
	}
}
