/*
 * Score screen whose OnFinishResult ends it through the base OnFinish.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderStageScore : GMOrderScore {

	public void OnFinishResult() {
		OnFinish();
	}

}
