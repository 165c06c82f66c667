/*
 * A clear screen that waits for the restart button; in the frame after a click it calls the
 * registered callback, if any, and destroys itself. SetIsNext(false) relabels the button "Result",
 * while true leaves it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMPzTouchClear : MonoBehaviour {
	[SerializeField, TooltipAttribute("ボタン文言オブジェクト")]
	private GameObject objButtonLabel;

	private bool isFinish;
	
	public void OnClickRestart()
	{
		isFinish = true;
	}

	public delegate void OnRestart();
	OnRestart callback;
	public void SetListener(OnRestart callback)
	{
		this.callback = callback;
	}
	#region MONOBEHAVIOUR

	private void Start()
	{
		isFinish = false;
	}

	private void Update(){
		if (isFinish)
		{
			if (callback != null)
			{
				callback ();
			}
			GameObject.Destroy(gameObject);
			
		}

	}	// Update()
	#endregion
	public void SetIsNext(bool is_next){
		if (is_next) {
			return;
		}

		var comp = objButtonLabel.GetComponent <Text> ();
		comp.text = "Result";
	}
}
