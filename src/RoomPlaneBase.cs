/*
 * Shared base for the room's floor and wall planes. It holds the room context and the four corner
 * vertices that subclasses fill in Prepare, tracks which item the plane shows, and offers helpers
 * for edge UVs and tiled wall textures. Item changes work like a small transaction: SetItemData
 * stages a new item and keeps the old one, RevertItemData swaps them back, and Complete commits.
 * Prepare must run before CreatePlane or CreateEdge, because both read context and planeVertices.
 */
using UnityEngine;

public abstract class RoomPlaneBase : PrefabBehaviour
{
	[SerializeField]protected RoomPlaneDrawer planeDrawer;
	[SerializeField]protected RoomPlaneDrawer edgeDrawer;
	protected RoomContext context;
	/// <summary>
	/// Subclasses fill this with four corners in an order that matches the default quad's UVs.
	/// RoomPlaneData.CreateMesh later zeroes the Z of these same vectors in place.
	/// </summary>
	protected Vector3[] planeVertices;// リファレンスからの距離
	/// <summary>
	/// This material is owned by the plane. It is destroyed in OnDestroy and at the start of each
	/// CreatePlane, so each rebuild replaces it rather than adding to it.
	/// </summary>
	protected Material planeMaterial;

	protected virtual string shaderPath{ get{ return "Room/RoomPlane"; } }
	protected virtual string planeName{ get{ return string.Empty; } }
	public bool isChanged{ get; private set; }
	public UserRoomItemData itemData{ get; private set; }
	public UserRoomItemData beforeItemData{ get; private set; }
	/// <summary>
	/// This reads itemData directly, so it throws a NullReferenceException while no item has been
	/// set.
	/// </summary>
	public long itemId{ get{ return itemData.room_item_id; } }

	public override void OnDestroy()
	{
		if(planeMaterial != null) Destroy(planeMaterial);
	}

	public virtual void Prepare(RoomContext context)
	{
		this.context = context;
		// Only the previous item is cleared here; itemData and isChanged keep their values.
		this.beforeItemData = null;
	}

	public void SetItemData(UserRoomItemData itemData)
	{
		// The flag is reset on every call. A null item, or an item with the same
		// user_room_item_id, therefore reports no change.
		this.isChanged = false;
		if(itemData == null)
		{// 未設定はありえない
			return;
		}
		// An id of 0 or below counts as unset. In that case the new item replaces it without
		// becoming beforeItemData, so there is nothing to revert to.
		if(this.itemData == null || this.itemData.user_room_item_id <= 0)
		{// 未設定状態
			this.itemData = itemData;
			this.isChanged = true;
		}
		else
		if(this.itemData.user_room_item_id != itemData.user_room_item_id)
		{//設定しようとしているアイテムデータのユーザーユニークIDと設定済のアイテムデータのユーザーユニークIDが異なる
			// Example: the current user id is 5 and the new one is 7. Then beforeItemData holds
			// item 5, itemData holds item 7, and isChanged is true.
			this.beforeItemData = this.itemData;
			this.itemData = itemData;
			this.isChanged = true;
		}
	}

	public void RevertItemData()
	{
		if(this.beforeItemData != null)
		{// 戻すモノがあればアイテムデータの入れ替え
			// The two items are swapped rather than the old one being discarded, so a second call
			// restores the staged item. isChanged is left as it is.
			UserRoomItemData updateItemData = this.itemData;
			this.itemData = this.beforeItemData;
			this.beforeItemData = updateItemData;
		}
	}

	public void Complete()
	{// 反映確定
		this.beforeItemData = null;
		this.isChanged = false;
		// This produces a name such as "PlaneFloor_12_345" (planeName, user id, item id). itemData
		// must be non-null here.
		this.gameObject.name = string.Format("{0}_{1}_{2}", this.planeName, this.itemData.user_room_item_id, this.itemData.room_item_id);
	}

	public virtual void CreatePlane()
	{
		// Overrides call this first and then assign a fresh material.
		if(this.planeMaterial != null) Destroy(this.planeMaterial);
	}

	public virtual void CreateEdge(Material edgeMaterial, System.Collections.Generic.Dictionary<string, Rect> edgeInfoHash)
	{
	}

	/// <summary>テクスチャアトラスからエッジ用のUVを取得</summary>
	protected void CreateEdgeUvs(out Vector2[] out_edgeUvs, int atlasWidth, int atlasHeight, Rect edge1, Rect edge2)
	{
		// Indices 0-3 are edge1's corners and 4-7 are edge2's, each in the order left-top,
		// right-top, right-bottom, left-bottom. This matches the vertex order of the 8-vertex edge
		// meshes. Each coordinate is inset 1 pixel from the rect border. Example: atlasWidth 256,
		// edge1.x 10, width 20 gives u from 11/256 to 29/256.
		out_edgeUvs = new Vector2[8];
		out_edgeUvs[0].Set(1f / atlasWidth * (edge1.x + 1f), 1f / atlasHeight * (edge1.y + edge1.height - 1f));
		out_edgeUvs[1].Set(1f / atlasWidth * (edge1.x + edge1.width - 1f), 1f / atlasHeight * (edge1.y + edge1.height - 1f));
		out_edgeUvs[2].Set(1f / atlasWidth * (edge1.x + edge1.width - 1f), 1f / atlasHeight * (edge1.y + 1f));
		out_edgeUvs[3].Set(1f / atlasWidth * (edge1.x + 1f), 1f / atlasHeight * (edge1.y + 1f));
		out_edgeUvs[4].Set(1f / atlasWidth * (edge2.x + 1f), 1f / atlasHeight * (edge2.y + edge2.height - 1f));
		out_edgeUvs[5].Set(1f / atlasWidth * (edge2.x + edge2.width - 1f), 1f / atlasHeight * (edge2.y + edge2.height - 1f));
		out_edgeUvs[6].Set(1f / atlasWidth * (edge2.x + edge2.width - 1f), 1f / atlasHeight * (edge2.y + 1f));
		out_edgeUvs[7].Set(1f / atlasWidth * (edge2.x + 1f), 1f / atlasHeight * (edge2.y + 1f));
	}



	/// <summary>Ｌ壁・Ｒ壁テクスチャミックス</summary>
	protected void CreateMixedWallTexture(out Texture2D out_mixed, Texture2D pattern, Texture2D overlap)
	{
		RoomSize roomSize = this.context.roomSize;
		Texture2D patternTexture = pattern;
		Texture2D overlapTexture = overlap;
		int patternTextureWidth = patternTexture.width;
		int patternTextureHeight = patternTexture.height;
		// Xは１辺の奇数マスをかぶせるために２で割っている
		int horizontalGridSize = roomSize.width / 2;
		// Example: roomSize.width 7 gives 3 tiles, so a 128-pixel-wide pattern produces a
		// 384-pixel-wide texture. The odd column is dropped by the integer division.
		int mixedWidth = patternTextureWidth * horizontalGridSize;
		out_mixed = new Texture2D(mixedWidth, patternTextureHeight, TextureFormat.RGBA32, false);
		// リピート作成--------
		Color[] colors = patternTexture.GetPixels();
		for(int i = 0; i < horizontalGridSize; ++i)
		{
			out_mixed.SetPixels(patternTextureWidth * i, 0, patternTextureWidth, patternTextureHeight, colors);
		}
		// パターンにオーバーラップを重ねる--------
		if(overlapTexture != null)
		{
			// Example: width 7, roomSizeMin.width 5, pattern 128 wide. The diff is 1, so the
			// offset is 64, and the blended width is at most 384 - 128 = 256. The overlap shifts
			// half a tile for every two columns beyond the minimum.
			int width_diff = (roomSize.width - this.context.roomSizeMin.width) / 2;
			int base_offsetX = width_diff * (patternTextureWidth / 2);
			int width = Mathf.Min(overlapTexture.width, mixedWidth - base_offsetX * 2);
			int height = Mathf.Min(overlapTexture.height, patternTexture.height);
			Color[] overlapColors = out_mixed.GetPixels(base_offsetX, 0, width, height);
			Color[] srcColors = overlapTexture.GetPixels();
			for(int i = 0; i < overlapColors.Length; ++i)
			{
				// The overlap's alpha is the blend factor: 0 keeps the tiled pattern, and 1 takes
				// the overlap colour.
				LerpColor(ref overlapColors[i], overlapColors[i], srcColors[i], srcColors[i].a);
			}
			out_mixed.SetPixels(base_offsetX, 0, width, height, overlapColors);
		}
		// 確定---------
		out_mixed.Apply();
	}

	/// <summary>
	/// Only RGB is written. The result keeps its existing alpha, which here is the tiled pattern's
	/// alpha.
	/// </summary>
	private void LerpColor(ref Color ref_result, Color left, Color right, float t)
	{
		ref_result.r = left.r + (right.r - left.r) * t;
		ref_result.g = left.g + (right.g - left.g) * t;
		ref_result.b = left.b + (right.b - left.b) * t;
	}
}
