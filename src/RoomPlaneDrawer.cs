/*
 * Applies a RoomPlaneData to this object's MeshRenderer and MeshFilter, and turns the draw order
 * into both a sorting order and a local Z depth.
 */
using UnityEngine;

public class RoomPlaneDrawer : ContentsBehaviour
{
	private MeshRenderer _meshRenderer;
	private MeshFilter _meshFilter;

	/// <summary>
	/// Looked up on first use and cached afterwards.
	/// </summary>
	private MeshRenderer meshRenderer
	{
		get{ 
			if(this._meshRenderer == null) this._meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
			return this._meshRenderer;
		}
	}

	private MeshFilter meshFilter
	{
		get{ 
			if(this._meshFilter == null) this._meshFilter = this.gameObject.GetComponent<MeshFilter>();
			return this._meshFilter;
		}
	}

	public void Prepare(RoomPlaneData planeData)
	{
		this.meshRenderer.sharedMaterial = planeData.material;
		this.meshFilter.sharedMesh = planeData.CreateMesh();
		this.SetDrawOrder(planeData.drawOrder);
	}

	private void SetDrawOrder(int order)
	{
		this.meshRenderer.sortingOrder = order;
		// Depth comes from the same order value, so Z position agrees with sortingOrder.
		float z = RoomUtility.DrawOrderToDepth(order);
		this.transform.SetLocalPositionZ(z);
	}
}
