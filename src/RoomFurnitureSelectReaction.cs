/*
 * Gives a selected item a 0.3-second scale pulse that peaks at 1.1 halfway through.
 */
using UnityEngine;

public class RoomFurnitureSelectReaction : ContentsBehaviour
{
	private const float ANIMATION_TIME = 0.3f;

	private float scale;
	private float timer;


	public void Play ()
	{
		this.scale = 1.0f;
		this.timer = 0.0f;
		this.enabled = true;
	}
	private void Update ()
	{
		this.timer += Time.deltaTime;
		float t = Mathf.PI * (this.timer / ANIMATION_TIME);

		if (t < Mathf.PI)
		{
			this.scale = 1.0f + Mathf.Sin (t) * 0.1f;
		}
		else
		{
			this.scale = 1.0f;
			// Disabling the behaviour stops Update until Play enables it again.
			this.enabled = false;
		}

		this.transform.SetLocalScale (this.scale, this.scale, this.transform.localScale.z);
	}
}
