/*
 * Makes the required ButtonComponent log this GameObject's name as an error under the "Develop"
 * tag on each click. It also rewrites the button label to btnText every frame.
 */
using UnityEngine;

/// <summary>
/// ボタン押すとdebugに値が入る
/// </summary>
[RequireComponent(typeof(ButtonComponent))]
public class DebugButtonInitializer : MonoBehaviour
{
	private ButtonComponent btn;

	public string btnText = string.Empty;

#region MonoBehaviour
	private void Awake()
	{
		if(btn == null)
		{
			btn = GetComponent<ButtonComponent>();
		}
	}

	void Start()
	{	
		// Awake has already filled btn, so it is set before BtnInit runs here.
		var option = new BtnOption(btnText, DEFINE_APP.SE_ID.NONE, Callback);
		btn.BtnInit(option, ButtonComponent.Trigger.OnClick);
	}

	void Update()
	{
		// The label is only overwritten while both btnText and the current label are non-empty, so
		// an empty field leaves whatever text the button already shows.
		if(!string.IsNullOrEmpty(btnText)
			&& !string.IsNullOrEmpty(btn.txtName.text)
			&& btn.txtName.text != btnText)
		{
			btn.txtName.text = btnText;
		}
	}
#endregion

	private void Callback()
	{
		AppDebug.LogError("DebugButtonComponent : Callback : gameObject.name = " + gameObject.name, "Develop");
	}
}
