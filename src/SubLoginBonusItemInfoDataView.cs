/*
 * Drives a login bonus stamp animation through the Animator integer parameter "getType".
 * GetItemAnimation stores a callback and sets the GET state; ActiveStamp then sets ACTIVE and runs
 * the stored callback, if one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubLoginBonusItemInfoDataView : ItemInfoDataView
{
	public Animator stampAnimator;
    public Text lblNo;
    public MstLoginBonusData mSubLoginBonusItem;

    private System.Action cbAnimation;

    /// <summary>
    /// The underlying values 0, 1 and 2 are what the animator parameter receives.
    /// </summary>
    public enum GET_TYPE : int {
    	INACTIVE,
    	GET,
    	ACTIVE,
    }

    public GET_TYPE getType = GET_TYPE.INACTIVE;

    private string paramGetType = "getType";

	public void Init(MstLoginBonusData mSubLoginBonusItem, int no)
	{
		 this.mSubLoginBonusItem = mSubLoginBonusItem;
	}

	public void GetItemAnimation(System.Action cbAnimation)
	{
		this.cbAnimation = cbAnimation;
		getType = GET_TYPE.GET;
        stampAnimator.SetInteger(paramGetType, (int)getType);
	}

    public void ActiveStamp()
    {
        getType = GET_TYPE.ACTIVE;
        this.stampAnimator.SetInteger(paramGetType, (int)getType);

        // The callback stays stored, so it runs on every ActiveStamp call made after
        // GetItemAnimation.
        if (cbAnimation != null)
           this.cbAnimation();
    }

}
