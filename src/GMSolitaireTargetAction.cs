/*
 * Hint marker on a card: StartAction shows the icon and label and starts blinking. Update toggles
 * the label every 0.5 seconds while active, and StopAction hides both.
 */
using UnityEngine;

public class GMSolitaireTargetAction : MonoBehaviour {
	[SerializeField]
	private GameObject targetLabelImage;
	[SerializeField]
	private GameObject targetIcon;

	private float touchTime;
	private bool isActionStart;

	private void Start () {
	
	}
		
	private void Update () {
		if(isActionStart){
			BrinckAction();
		}
	}

	private void BrinckAction(){
		// Neither StartAction nor StopAction resets touchTime, so the first toggle can come sooner
		// than 0.5 seconds.
		touchTime += Time.deltaTime;
		if (touchTime >= 0.5f) {
			touchTime = 0.0f;
			targetLabelImage.SetActive(!targetLabelImage.activeSelf);
		}
	}

	public void StopAction(){
		isActionStart = false;
		targetIcon.SetActive(false);
		targetLabelImage.SetActive(false);
	}

	public void StartAction(){
		isActionStart = true;
		if(!targetIcon.activeSelf){
			targetIcon.SetActive(true);
		}
		if(!targetLabelImage.activeSelf){
			targetLabelImage.SetActive(true);
		}
	}
}
