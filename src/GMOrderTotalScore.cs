/*
 * Score screen whose OnClickRestart ends it through the base OnFinish.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderTotalScore : GMOrderScore {

	public void OnClickRestart() {
		OnFinish();
	}

}
