/*
 * Fades the alpha of the Graphic on this object between zero and maxAlpha/255. StartFade picks the
 * direction and restarts the timer, and each Update moves the alpha along with elapsed time.
 */
using UnityEngine;
using UnityEngine.UI;


public class GMCutInFade : MonoBehaviour
{
	enum STEP
	{
		WAIT,
		FADE_IN,
		FADE_OUT,
	}

	STEP step;
	[SerializeField] int timeFade = 1000;
	[SerializeField] int maxAlpha = 219;

	TimeCount tCount = new TimeCount();

	void Start()
	{
		step = STEP.WAIT;
		setAlpha(0f);
	}

	void Update()
	{
		switch (step)
		{
			case STEP.WAIT: break;
			case STEP.FADE_IN: stepFadeIn(); break;
			case STEP.FADE_OUT: stepFadeOut(); break;
		}
	}
	
	public void StartFade(bool is_in)
	{
		step = is_in ? STEP.FADE_IN : STEP.FADE_OUT;
		tCount.Reset();
	}
	
	//0.0～1.0
	float timeRate()
	{
		int t = tCount.Now;
		// When time runs out the rate clamps to 1 and the step returns to WAIT, so the last frame
		// sets the exact end alpha.
		if(t >= timeFade)
		{
			t = timeFade;
			step = STEP.WAIT;
		}
		float rate = (float)t / timeFade;
		return rate;
	}

	void setAlpha(float rate)
	{
		Graphic graph = GetComponent<Graphic>();
		Color col = graph.color;
		col.a = maxAlpha * rate / 255f;
		graph.color = col;
	}

	void stepFadeIn()
	{
		float rate = timeRate();
		setAlpha(rate);
	}

	void stepFadeOut()
	{
		float rate = 1f - timeRate();
		setAlpha(rate);
	}
}
