/*
 * Update destroys this object once the "tap" timer passes 0.7 seconds while no drag is active.
 * DragStart suspends that check and resets the timer, and DragEnd re-enables it and stops particle
 * looping.
 */
using UnityEngine;

public class TapViewController : PanelController {
	public Animator anim;
	public Transform tapWave;
	public ParticleSystem particle;

	private bool draggingFlg;
	private TimeMeasurement timeMeasurement = new TimeMeasurement();

	void Update()
	{
		if(!draggingFlg)
		{
			if (timeMeasurement.CheckTime("tap") > 0.7f)
			{
				timeMeasurement.Reset("tap");
				Destroy(gameObject);
			}
		}
	}

	public void DragStart()
	{
		draggingFlg = true;
		timeMeasurement.Reset("tap");
	}

	public void DragEnd()
	{
		particle.loop = false;
		draggingFlg = false;
	}
}
