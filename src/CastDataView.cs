/*
 * Shows ending cast credits one actor at a time, from a dictionary keyed by position starting at
 * 1. Init stores the dictionary and shows the names of the current entry; each ViewCast call
 * triggers the animator and moves on to the next position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class CastDataView : BaseDataView {

	public Animator castAnimator;


	public GameImageView charaImageView;
	public Text lblCharaName;
	public Text lblCastName;

	public int maxActorCount;
	public int nowActorCount = 1;

	public Action chengTaemCallback;

    string animParamerIntViewCastNo = "ViewCastNo";
    string animParamerIsViewCast = "isViewCast";


    System.Collections.Generic.IDictionary<int, MstEndingActorData> mEndingActorDataDic;
	
	public MstEndingActorData nowEndingActor
	{
		get{

			if (!mEndingActorDataDic.ContainsKey (nowActorCount)) {
				return null;
			}
			return mEndingActorDataDic [nowActorCount];
		}
	}

	public MstEndingActorData oldEndingActor
	{
		get { 

			if (!mEndingActorDataDic.ContainsKey (nowActorCount-1)) {
				return null;
			}
			return mEndingActorDataDic [nowActorCount - 1];
		}
	}

	public bool isChengeTeam
	{
		// Both the current and the previous position must exist, since each lookup returns null
		// for a missing key.
		get { return nowEndingActor.teamId != oldEndingActor.teamId; }
	}

    /// <summary>
    /// Init
    /// </summary>
    public void Init(System.Collections.Generic.IDictionary<int, MstEndingActorData> mEndingActorDataDic, System.Action chengTaemCallback)
    {
        this.mEndingActorDataDic = mEndingActorDataDic;
        this.chengTaemCallback = chengTaemCallback;

        // Counts entries, so with keys 1 to n this equals the last position.
        this.maxActorCount = this.mEndingActorDataDic.Count;
        SetActorInfo();
    }

	public void SetActorInfo()
	{
		if (charaImageView != null) {
		}

		lblCharaName.text = nowEndingActor.charaName;
		lblCastName.text = nowEndingActor.actorName;
	}

    /// <summary>
    /// View
    /// </summary>
    public void ViewCast()
	{
        // The parameter alternates with position: 1 gives 1, 2 gives 0, 3 gives 1.
        this.castAnimator.SetInteger(this.animParamerIntViewCastNo, this.nowActorCount % 2);
        this.castAnimator.SetBool(this.animParamerIsViewCast, true);
        nowActorCount++;
    }

}
