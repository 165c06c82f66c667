/*
 * Moves the object along local x from start_x to end_x over timeMove on an eased curve with an
 * added drift, then hides it by zeroing its scale. Start places it at start_x and takes
 * offset_sign as the sign of end_x minus start_x.
 */
using UnityEngine;
using UnityEngine.UI;


public class GMCutInMove : MonoBehaviour
{
	enum STEP
	{
		WAIT,
		MOVE,
		FINISH,
	}

	STEP step;
	[SerializeField] int timeMove;
	[SerializeField] float start_x;
	[SerializeField] float end_x;
	[SerializeField] float a_;						//加速の度合い
	[SerializeField] float offsetSpeed;

	float offset_x;
	TimeCount tCount = new TimeCount();

	float offset_sign = 1f;

	void Start()
	{
		//消滅させているので、
		//ここに1回入って初めて実体が出来る
		transform.localPosition = new Vector3(start_x, 0f, 0f);
		offset_x = 0f;
		
		float end = end_x - start_x;
		offset_sign = end / Mathf.Abs(end);
	}

	void Update()
	{
		switch(step)
		{
			case STEP.WAIT: break;
			case STEP.MOVE: stepMove(); break;
			case STEP.FINISH: stepFinish(); break;
		}
	}
	
	public void StartMove()
	{
		tCount.Reset();
		step = STEP.MOVE;
	}

	void stepMove()
	{
		int t = tCount.Now;
		if(t >= timeMove)
		{
			t = timeMove;
			step = STEP.FINISH;
		}
		//経過時間割合
		float rate = (float)t / timeMove;
		//[0～1]から[-1～1]へ変換
		rate = rate * 2f - 1f;
		//[-1～1]から[-1～1]へイージング
		float rate2 = Mathf.Pow(rate, a_);
		//[0～1]へ再度変換
		rate2 = (rate2+1f)/2f;
		//ちょっと脱線させる
		offset_x += offsetSpeed * offset_sign;
		//x軸移動計算
		float x = rate2 * (end_x - start_x) + start_x + offset_x;
		transform.localPosition = new Vector3(x, 0f, 0f);
	}

	void stepFinish()
	{
		transform.localScale = Vector3.zero;
		step = STEP.WAIT;
	}
}
