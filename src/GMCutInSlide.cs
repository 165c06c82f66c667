/*
 * Moves the object by scaling posStart by (2r − 1)^a_, where r is elapsed time over timeMove. With
 * the default a_ of 4 it starts at posStart, reaches the local origin halfway and ends back at
 * posStart.
 */
using UnityEngine;
using UnityEngine.UI;


public class GMCutInSlide : MonoBehaviour
{
	enum STEP
	{
		WAIT,
		MOVE,
	}

	STEP step;
	[SerializeField] Vector2 posStart = new Vector2();
	[SerializeField] float a_ = 4f;
	[SerializeField] int timeMove = 2000;
	[SerializeField] TimeCount tCount = new TimeCount();

	void Start()
	{
		transform.localPosition = posStart;
		step = STEP.WAIT;
	}

	void Update()
	{
		switch(step)
		{
			case STEP.WAIT: break;
			case STEP.MOVE: stepMove(); break;
		}
	}

	public void StartMove()
	{
		step = STEP.MOVE;
		tCount.Reset();
	}

	void stepMove()
	{
		int t = tCount.Now;
		if(t >= timeMove)
		{
			t = timeMove;
			step = STEP.WAIT;
		}

		//経過時間割合
		float rate = (float)t / timeMove;
		//[0～1]から[-1～1]へ変換
		rate = 2f * rate - 1f;
		//[-1～1]から[-1～1]へイージング
		float rate_eased = Mathf.Pow(rate, a_);
		Vector2 dist = posStart * rate_eased;
		transform.localPosition = dist;
	}
}
