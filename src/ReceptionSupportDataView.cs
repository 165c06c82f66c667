/*
 * A profile view for a support candidate. It adds the leader skill description, or "-" when there
 * is none, and a select button that hands the bound ReceptionSupportInfo back to the callback
 * given in Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReceptionSupportDataView : UserProfileDataView
{
	[SerializeField] private Text txtUserSkillDescription;
	[SerializeField] private ButtonComponent selectBtn;

	private Action<ReceptionSupportInfo> callback;
	private ReceptionSupportInfo data;

	public override void Awake()
	{
		base.Awake();
		// The select button is optional; without one the view only displays data.
		if (selectBtn != null)
		{
			selectBtn.BtnInit(OnSelect, ButtonComponent.Trigger.OnClick);
		}
	}

	public void Init(ReceptionSupportInfo data, Action<ReceptionSupportInfo> callback)
	{
		this.data = data;
		this.callback = callback;
		base.Init(this.data, null);
		string text = ((data.leaderSkill != null) ? data.leaderSkill.skillDescription : "-");
		UtilComponent.SetLabel(txtUserSkillDescription, text);
	}

	private void OnSelect()
	{
		if (callback != null)
		{
			callback(data);
		}
	}
}
