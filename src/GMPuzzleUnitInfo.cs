/*
 * Holds the game state of one puzzle piece: a color attribute, an optional skill, its progress
 * along the track, and its node in a LinkedList shared by the pieces in order. The insert methods
 * create a new info beside this one and bind it to its own node, and each constructor binds the
 * info to the GMPuzzleUnit on its object. RemoveSameColor deletes the run of equal attributes
 * around a piece, counting combo and erases and firing skills, then asks the context to pull the
 * remaining chain together. Position recalculation is delegated to the context with this node.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gmパズル用の駒.
/// </summary>
public class GMPuzzleUnitInfo {
	//----------------------------------
	//   property.
	//----------------------------------
	public GameObject objUnit
	{
		get;
		private set;
	}

	public int unitAttrib
	{
		get;
		private set;
	}

    public bool isSkill
    {
        get;
        private set;
    }

        public GMPuzzleContext.SKILL nowSkill
        {
            get;
            private set;
        }

        /// <summary>
        /// The four-argument constructor sets this, and the three-argument one leaves it 0; a
        /// negative value makes GMPuzzleUnit hide the piece.
        /// </summary>
        public float nowProgress = 0f;

	public GMPuzzleContext context
	{
		get;
		private set;
	}

	public string spriteName{
		get {
			// unitAttrib indexes the context's name array, so it must lie within unitAttribName.
			return context.unitAttribName[unitAttrib];
		}
	}

	public string skillName{
		get {
			return context.unitSkillName[(int)nowSkill];
		}
	}
		//----------------------------------------
		//  public method.
		//----------------------------------------
	private LinkedListNode<GMPuzzleUnitInfo>	lstNode;

	//----------------------------------
	/// <summary>
	/// Gets the Next.
	/// </summary>
	/// <value>The Next.</value>
	public GMPuzzleUnitInfo		Next
	{
		get{
			// Requires a following node; at the last node lstNode.Next is null and reading Value
			// throws, and Prev has the same rule at the first node.
			return lstNode.Next.Value;
		}
	}

	/// <summary>
	/// Gets the Prev.
	/// </summary>
	/// <value>The Prev.</value>
	public GMPuzzleUnitInfo		Prev
	{
		get{
			return lstNode.Previous.Value;
		}
	}

	//----------------------------------
	/// <summary>
	/// Ses the node.
	/// </summary>
	/// <param name="node">Node.</param>
	public void SetNode(LinkedListNode<GMPuzzleUnitInfo> node)
	{
		lstNode = node;
	}

    /// <summary>
    /// Removes the unit.
    /// </summary>
    public void RemoveUnit()
    {
        // After this the node's List, Next and Previous are null, so insert and neighbour calls on
        // this info no longer reach the chain.
        lstNode.List.Remove(lstNode);
    }

    /// <summary>
    /// Adds the progress.
    /// </summary>
    /// <param name="progress">Progress.</param>
    public void AddProgress(float progress)
	{
		nowProgress += progress;
		// Changing progress repositions the displayed object right away.
		objUnit.GetComponent<GMPuzzleUnit>().UpdateProgress();
	}

    #region simple insert
	//----------------------------------
	/// <summary>
	/// Insert the specified prefab.
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	public GMPuzzleUnitInfo InsertNext(int attr, GameObject obj)
	{
		// The new info shares this context, its constructor binds obj's GMPuzzleUnit to it, and
		// SetNode gives it its own node.
		var info = new GMPuzzleUnitInfo(context, attr, obj);

		var node = lstNode.List.AddAfter(lstNode, info);
		info.SetNode(node);

		return info;
	}

	//----------------------------------
	/// <summary>
	/// Insert the specified prefab.
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	public GMPuzzleUnitInfo InsertPrev(int attr, GameObject obj)
	{
		var info = new GMPuzzleUnitInfo(context, attr, obj);

		var node = lstNode.List.AddBefore(lstNode, info);
		info.SetNode(node);

		return info;
	}
    #endregion

    #region add_remove flow control
    /// <summary>
    /// Gets the continuous count.
    /// </summary>
    /// <returns>The continuous count.</returns>
    public int GetContinuousCount()
	{
		// Counts this piece plus equal-attribute neighbours each way until the first different
		// one; for 2,1,[1],1,3 the forward side adds 1, the backward side adds 1, giving 3.
		int count = 1;

		//	next
		for (var ptr = lstNode.Next; ptr != null; ptr = ptr.Next)
		{
			var info = ptr.Value;

			if (info.unitAttrib != unitAttrib)
			{
				break;
			}
			count++;
		}

		//	prev
		for (var ptr = lstNode.Previous; ptr != null; ptr = ptr.Previous)
		{
			var info = ptr.Value;

			if (info.unitAttrib != unitAttrib)
			{
				break;
			}
			count++;
		}

		return count;
	}

	public void RemoveThis(int lv)
	{
        //	Destroy self.
        objUnit.GetComponent<GMPuzzleUnit>().RemoveUnit(lv);
        // AddErase runs for every removed piece, chained pieces included.
        context.AddErase();

		// A skill piece fires its skill with its own attribute as it is removed.
		if (isSkill)
		{
			//	execute skill.
			this.context.ExecSkill(nowSkill, unitAttrib);
		}
	}

    /// <summary>
    /// Removes the next color.
    /// </summary>
    /// <param name="attr">Attr.</param>
    private float RemoveNextColor(int attr)
    {
        //	同じ色以外はすべて無視.
        if (unitAttrib != attr)
        {
            return 0f;
        }

        //	進捗返却
        float ret = objUnit.GetComponent<GMPuzzleUnit>().GetProgress();

        //	再帰
        if (lstNode.Next != null)
        {
            // The recursion reaches the end of the run before anything is removed, so lstNode.Next
            // is still valid here, and the farthest piece is removed first.
            float tmp = lstNode.Next.Value.RemoveNextColor(attr);

            //  チェーンをしていたら代入.
            if (tmp > 0f)
            {
                ret = tmp;
            }
        }

        //	Destroy self.
        RemoveThis(-1);

		return ret;
    }

    /// <summary>
    /// Removes the previous color.
    /// </summary>
    /// <param name="attr">Attr.</param>
    private void RemovePrevColor(int attr)
    {
        //	同じ色以外はすべて無視.
        if (unitAttrib != attr)
        {
            return;
        }

		//	再帰
        if (lstNode.Previous != null)
        {
            // The backward run is removed the same way, farthest first, with no progress returned.
            lstNode.Previous.Value.RemovePrevColor(attr);
        }

        RemoveThis(-1);
    }

    /// <summary>
    /// Removes the same color.
    /// </summary>
    public void RemoveSameColor(float minDistance, int lv)
	{
		GMPuzzleUnit unit = objUnit.GetComponent<GMPuzzleUnit>();
		// ShowCombo itself also ignores values below 2.
		int combo = context.AddCombo();
		if (combo > 1)
		{
			unit.ShowCombo(combo);
		}
        float prog = objUnit.GetComponent<GMPuzzleUnit>().GetProgress();

        //	forward.
        if (lstNode.Next != null)
        {
            // If nothing ahead matches, prog stays this piece's progress; e.g. this at 20 with a
            // forward run at 22 and 24 gives prog 24.
            float tmp = lstNode.Next.Value.RemoveNextColor(unitAttrib);

            //  チェーンをしていたら代入.
            if (tmp > 0f)
            {
                prog = tmp;
            }
        }

		//	prev.
		if (lstNode.Previous != null)
		{
			lstNode.Previous.Value.RemovePrevColor(unitAttrib);
		}


		// The neighbours are read after both runs are gone and before RemoveThis unlinks this
		// node, since afterwards Next and Previous are null.
		LinkedListNode <GMPuzzleUnitInfo> nextNode = lstNode.Next;
		LinkedListNode<GMPuzzleUnitInfo> prevNode = lstNode.Previous;
		RemoveThis(lv);

		//Pull after remove. 
		if (nextNode != null && prevNode != null)
		{
			context.Pullback(prevNode, prog + minDistance / 2f, minDistance);
		}
	}
    #endregion

    #region recalc param
    /// <summary>
    /// Recalc the push.
    /// </summary>
    public void RecalcPush(float minDistance)
	{
		context.RecalcByNodePush(lstNode, minDistance);
	}

	/// <summary>
	/// Recalc the pull.
	/// </summary>
	public void RecalcPull(float minDistance)
	{
		context.RecalcByNodePull(lstNode, minDistance);
	}
	#endregion

	#region skill set.
	public void SetSkill(GMPuzzleContext.SKILL skill)
	{
		isSkill = true;
		nowSkill = skill;
	}

	public void RemoveSKill()
	{
		// nowSkill keeps its old value, but GMPuzzleUnit shows the mark only while isSkill is
		// true.
		isSkill = false;
	}
	#endregion
	public GMPuzzleUnitInfo (GMPuzzleContext context, int attr, GameObject obj)
	{
		this.context = context;
		objUnit = obj;
		unitAttrib = attr;
		isSkill = false;

		//  セットアップ.
		obj.GetComponent<GMPuzzleUnit>().SetInfo(this);
	}

	public GMPuzzleUnitInfo (GMPuzzleContext context, int attr, float progress, GameObject obj)
	{
		this.context = context;
		objUnit = obj;
		unitAttrib = attr;
		isSkill = false;

		//  セットアップ.
		obj.GetComponent<GMPuzzleUnit>().SetInfo(this);
		nowProgress = progress;
	}
}
