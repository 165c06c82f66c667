/*
 * Builds the floor plane. Prepare takes the extreme corners of the floor grid. CreatePlane makes a
 * quad whose material repeats the item's floor pattern and adds its overlap texture. CreateEdge
 * adds two faces hanging below the front edges to show the floor's thickness. Textures come from
 * the item's cached "reference" assets, so the item's bundle must already be loaded.
 */
using UnityEngine;

public class RoomPlaneFloor : RoomPlaneBase
{
	private const string PATTERN_PROPERTY_NAME = "_Pattern";
	private const string OVERLAP_PROPERTY_NAME = "_Overlap";

	protected override string shaderPath{ get{ return "Room/RoomPlaneFloor"; } }
	protected override string planeName{ get{ return "PlaneFloor"; } }

	public override void Prepare(RoomContext context)
	{
		base.Prepare(context);
		RoomGridFloorManager floorManager = this.context.gridFloorManager;// フロアマネージャーからデータ作成
		RoomGridFloor floorLeft = floorManager.GetLeft();
		RoomGridFloor floorTop = floorManager.GetTop();
		RoomGridFloor floorRight = floorManager.GetRight();
		RoomGridFloor floorBottom = floorManager.GetBottom();
		// With the default UVs, left maps to (0,1), top to (1,1), right to (1,0) and bottom to
		// (0,0).
		this.planeVertices = new Vector3[]{
			floorLeft.GetLeft(),// Left
			floorTop.GetTop(),// Top
			floorRight.GetRight(),// Right
			floorBottom.GetBottom(),// Bottom
		};
	}

	public override void CreatePlane()
	{
		base.CreatePlane();
		RoomPlaneData planeData = new RoomPlaneData("Plane");
		planeData.SetDrawOrder(-10);
		planeData.SetDefaultPrimitive();// UV／インデックス情報
		planeData.vertices = this.planeVertices;// 座標情報
		// UVスケールの計算
		Vector2 uvScale;
		// The pattern repeats once per two grid cells on each axis. Example: width 8 and depth 6
		// give a scale of 4 by 3.
		uvScale.x = this.context.roomSize.width * 0.5f;
		uvScale.y = this.context.roomSize.depth * 0.5f;
		this.planeMaterial = new Material(Shader.Find(this.shaderPath));
		Texture2D texture;
		RoomAssets assets = RoomResourcesCache.instance.Get<RoomAssets>(this.itemId.ToString(), "reference");
		texture = assets.GetTexture("floor_pattern");
		if(texture != null)
		{
			// Repeat wrap is needed because the texture scale goes above 1.
			texture.wrapMode = TextureWrapMode.Repeat;
		}
		this.planeMaterial.SetTexture(PATTERN_PROPERTY_NAME, texture);
		this.planeMaterial.SetTextureScale(PATTERN_PROPERTY_NAME, uvScale);
		texture = assets.GetTexture("floor_overlap");
		this.planeMaterial.SetTexture(OVERLAP_PROPERTY_NAME, texture);
		planeData.SetMaterial(this.planeMaterial);
		this.planeDrawer.Prepare(planeData);
	}

	public override void CreateEdge(Material edgeMaterial, System.Collections.Generic.Dictionary<string, Rect> edgeInfoHash)
	{
		base.CreateEdge(edgeMaterial, edgeInfoHash);
		float edgeThick = this.context.displayScale.planeEdgeThick;// 床の厚さ
		RoomPlaneData planeData = new RoomPlaneData("Edge");
		planeData.SetMaterial(edgeMaterial);
		planeData.vertices = new Vector3[8];
		// まず左側の面
		planeData.vertices[0].Set(this.planeVertices[0].x, this.planeVertices[0].y, 0);
		planeData.vertices[1].Set(this.planeVertices[3].x, this.planeVertices[3].y, 0);
		planeData.vertices[2].Set(this.planeVertices[3].x, this.planeVertices[3].y - edgeThick, 0);
		planeData.vertices[3].Set(this.planeVertices[0].x, this.planeVertices[0].y - edgeThick, 0);
		// 次右側の面
		planeData.vertices[4].Set(this.planeVertices[3].x, this.planeVertices[3].y, 0);
		planeData.vertices[5].Set(this.planeVertices[2].x, this.planeVertices[2].y, 0);
		planeData.vertices[6].Set(this.planeVertices[2].x, this.planeVertices[2].y - edgeThick, 0);
		planeData.vertices[7].Set(this.planeVertices[3].x, this.planeVertices[3].y - edgeThick, 0);
		// UV
		this.CreateEdgeUvs(out planeData.uvs, edgeMaterial.mainTexture.width, edgeMaterial.mainTexture.height, edgeInfoHash["floor_edge1"], edgeInfoHash["floor_edge2"]);
		// triangles
		planeData.triangles = new [] {
			0, 1, 2, 
			2, 3, 0,
			4, 5, 6, 
			6, 7, 4
		};
		this.edgeDrawer.Prepare(planeData);
	}
}
