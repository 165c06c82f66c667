/*
 * Forwards the end of each result animation to the ReceptionGameTopPanelController stored by Init,
 * with one controller step per finished display.
 */
using UnityEngine;

public class GameResultComponent : MonoBehaviour
{
	private ReceptionGameTopPanelController controller;

	public void Init(ReceptionGameTopPanelController controller)
	{
		this.controller = controller;
	}

	public void FinishShowImgFinish()
	{
		controller.MoveToFinish();
	}

	public void FinishShowImgAllSuccess()
	{
		controller.FinishGame();
	}

	public void FinishShowFailResult()
	{
		// Only the fail and success handlers skip the call when no controller is set.
		if (!(controller == null))
		{
			controller.MoveToNextTurn();
		}
	}

	public void FinishShowSuccessResult()
	{
		if (!(controller == null))
		{
			controller.CheckTargetCardUniqueSkill();
		}
	}
}
