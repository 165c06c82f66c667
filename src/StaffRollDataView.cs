/*
 * Holds one staff roll item whose roll length is set in the inspector as minutes and seconds, plus
 * a start delay; Init attaches it under the given parent transform.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StaffRollDataView : BaseDataView {

    public Image panelRollItem;

    const int SEC_PER_MINUTE = 60;
	[Header("分")]
	public int rollMinute;
	
	[Header("秒")]
	public int rolllSeconds;
	
	[Header("待機時間")]
	public float startDelay;

	
	bool isSetObject = false;

	public void Init(Transform trStaffRollParent)
	{
		transform.SetParent(trStaffRollParent);
	}

	public IEnumerator GetViewSizePosY()
	{
		while (isSetObject)
		{
			yield return null;
		}
	}

	private void PlayAnimation(float toY)
	{
	}


}
