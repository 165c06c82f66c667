/*
 * Scrolls the floor and background piece along -z once Play is called, and loops it back to the
 * start.
 */
using UnityEngine;


/*
 *  床素材、背景素材のアニメーション
 * */

public class GMRunnerRoad : GMRunnerAnimationBase
{
	private bool isPlay;
	private GMRunnerContext context;

	public override void Play(GMRunnerContext context)
	{
		this.context = context;
		isPlay = true;
	}

	void Start()
	{
	}

	void Update()
	{

		if (context == null) return;
		if(isPlay && !context.gameStatus.isStop)
		{
            RoadAnimation();        
		}
	}
    // メッシュの動かす処理
    private void RoadAnimation()
    {
        Vector3 obj = this.transform.localPosition;
        // Once z falls below -6 it jumps back to 0, so the strip repeats every 6 units; isStop
        // pauses it.
        if (obj.z >= -6)
        {
            obj.z -= (context.gameStatus.speed + Time.deltaTime);

        }
        else
        {
            obj.z = 0;
        }
        this.transform.localPosition = obj;
    }
}
