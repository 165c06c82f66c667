/*
 * Builds a tree of furniture relations. Each node wraps one furniture item and holds its branch
 * nodes. AddBranch adds a direct child once per reference. PostOrder walks every descendant
 * children-first, and count uses that walk, starting from 1 for the node itself.
 */
using System;
using System.Collections.Generic;

public class RoomFurnitureRelationNode
{
	// 構築と削除
	public RoomFurnitureRelationNode(RoomFurnitureBase node)
	{
		this.node = node;
		this.branches = new List<RoomFurnitureRelationNode> ();
	}


	// プロパティ
	// ----------------------------------------------------------------------------
	public RoomFurnitureBase node { get; private set; }
	public List<RoomFurnitureRelationNode> branches { get; private set; }
	public bool isRelation
	{
		get
		{
			return (branches.Count >= 1);
		}
	}
	public int count
	{
		get
		{
			int nodeCount = 1;
			// For a root with two children and one grandchild, the walk visits 3 items, giving 4.
			this.PostOrder(delegate(RoomFurnitureBase item) { nodeCount++; });
			return nodeCount;
		}
	}


	// ================================================================================
	// 個別関数
	// ----------------------------------------------------------------------------
	public void AddBranch (RoomFurnitureBase node)
	{
		bool isAdd = true;
		for (int i = 0; i < branches.Count; i++)
		{
			// Duplicates are detected by reference, not by equality.
			isAdd &= (!object.ReferenceEquals (branches[i].node, node));
		}
		if (isAdd || (branches.Count <= 0))
		{
			branches.Add (new RoomFurnitureRelationNode (node));
		}
	}
	/// <summary>
	/// The node this is called on is never passed to the action. Only its descendants are visited,
	/// each after its own children.
	/// </summary>
	public void PostOrder (Action<RoomFurnitureBase> action)
	{
		for (int i = 0; i < branches.Count; i++)
		{
			PostOrder (action, branches[i]);
		}
	}
	void PostOrder (Action<RoomFurnitureBase> action, RoomFurnitureRelationNode node)
	{
		for (int i = 0; i < node.branches.Count; i++)
		{
			PostOrder (action, node.branches[i]);
		}
		if (action != null)
		{
			action.Invoke (node.node);
		}
	}
}
