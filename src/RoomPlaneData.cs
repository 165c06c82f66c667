/*
 * Gathers the vertices, UVs, triangles, material and draw order for one plane or edge mesh.
 * RoomPlaneDrawer reads these values and calls CreateMesh to turn the arrays into a Unity Mesh
 * that it reuses on every call.
 */
using UnityEngine;

public class RoomPlaneData
{
	public Material material{ get; private set; }
	public int drawOrder{ get; private set; }

	private Mesh mesh;
	public Vector3[] vertices;
	public Vector2[] uvs;
	public int[] triangles;

	public RoomPlaneData(string meshName)
	{
		this.mesh = new Mesh();
		this.mesh.name = meshName;
	}

	public Mesh CreateMesh()
	{
		this.mesh.vertices = new Vector3[this.vertices.Length];
		this.mesh.vertices = this.vertices;
		SetVertexPositionZToZero();
		this.mesh.uv = new Vector2[this.uvs.Length];
		this.mesh.uv = this.uvs;
		this.mesh.triangles = new int[this.triangles.Length];
		this.mesh.triangles = this.triangles;
		this.mesh.RecalculateNormals();
		this.mesh.RecalculateBounds();
		return this.mesh;
	}

	public void SetMaterial(Material material)
	{
		this.material = material;
	}

	public void SetDrawOrder(int drawOrder)
	{
		this.drawOrder = drawOrder;
	}

	public void SetDefaultPrimitive()
	{
		// The default quad uses UVs in the order left-top, right-top, right-bottom, left-bottom,
		// with triangles 0-1-2 and 2-3-0. The vertices must be given in that same corner order.
		this.uvs = new []
		{
			new Vector2(0f, 1f),
			new Vector2(1f, 1f),
			new Vector2(1f, 0f),
			new Vector2(0f, 0f)
		};
		this.triangles = new []
		{
			0, 1, 2, 
			2, 3, 0
		};
	}





	/// <summary>
	/// Works in place on the vertices array. Planes assign their planeVertices array directly, so
	/// that stored array loses its Z values too.
	/// </summary>
	private void SetVertexPositionZToZero()
	{
		for(int i = 0; i < this.vertices.Length; ++i)
		{
			this.vertices[i].z = 0;
		}
	}
}
