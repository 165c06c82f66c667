/*
 * A debug menu that loads the timing minigame scene. The easy, normal and hard buttons pass levels
 * 1, 2 and 3, each with a starting animation number taken from the text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugTimingGameTestModalController : ModalController
{
	[SerializeField]
	private ButtonComponent btnEasy;//簡単ボタン

	[SerializeField]
	private ButtonComponent btnNormal;//普通ボタン

	[SerializeField]
	private ButtonComponent btnHard;//難しいボタン

	[SerializeField]
	private InputField inputAnimNumTextField;//アニメ指定テキストフィールド

	[SerializeField]
	private ButtonComponent btnClose;//閉じるボタン

	/// <summary>
	/// Buttons are wired in Start, so they do nothing before it runs.
	/// </summary>
	public override void Start()
	{
		this.btnEasy.BtnInit (this.OnTapEasyButton);
		this.btnNormal.BtnInit (this.OnTapNormalButton);
		this.btnHard.BtnInit (this.OnTapHardButton);
		this.btnClose.BtnInit (this.KillModal);
	}

	private void KillModal()
	{
		this.HideModal ();
	}

	/// <summary>
	/// Non-numeric text gives 1, and values above 20 are capped; for example, "35" gives 20. Zero
	/// and negative values pass through unchanged.
	/// </summary>
	private int GetStartAnimNum()
	{
		int filterNum;

		bool isNumber = int.TryParse (this.inputAnimNumTextField.text, out filterNum);
		if (isNumber) {
			int num = int.Parse(this.inputAnimNumTextField.text);

			if (num > 20) {
				num = 20;
			}
			return num;

		} else {
			return 1;
		}
	}

	private void OnTapEasyButton()
	{
		// The first argument is the difficulty level and the second is the starting animation
		// number.
		MiniGameSceneDisplayOption option = new MiniGameSceneDisplayOption (new DebugTimingGamePageDisplayOption(1, GetStartAnimNum()));
		AppMgrs.app.LoadLevel (option);

	}

	private void OnTapNormalButton()
	{
		MiniGameSceneDisplayOption option = new MiniGameSceneDisplayOption (new DebugTimingGamePageDisplayOption(2, GetStartAnimNum()));
		AppMgrs.app.LoadLevel (option);
	}

	private void OnTapHardButton()
	{
		MiniGameSceneDisplayOption option = new MiniGameSceneDisplayOption (new DebugTimingGamePageDisplayOption(3, GetStartAnimNum()));
		AppMgrs.app.LoadLevel (option);
	}
}
