/*
 * Moves an obstacle along -z each frame once Play hands it the context, and destroys it once it
 * passes z -14.
 */
using UnityEngine;

/*
 * 障害物のアニメーション処理
 * */

public class GMRunnerObstacleItem : GMRunnerAnimationBase
{
	private GMRunnerContext context;
	public bool isReport;

	public override void Play(GMRunnerContext context)
	{
		this.context = context;
	}
	void Start()
	{
	}
	/*　動かす処理　*/
	void Update()
	{
		if (context == null) return;

        if (!context.gameStatus.isStop)
        {
            ActionMove();
        }
    }

	private void ActionMove()
	{
        Vector3 obj = this.transform.localPosition;

       
		// With distanceObstacle 5, a reporting obstacle raises item regulation at z -4 and asks
		// for the next obstacle at z -5. Setting isReport makes both happen only once.
		if (obj.z <= (context.gameStatus.distanceObstacle - 1) * -1 && !isReport) {
			context.item.isItemRegulation = true;
		}
		
        if (obj.z <= (context.gameStatus.distanceObstacle * -1)&& !isReport)
        {
            context.ChoiceObstacle();
            isReport = true;
        }

		if (obj.z >= -14) {
			obj.z -= context.gameStatus.speed + Time.deltaTime;
            this.transform.localPosition = obj;
		} 

        else  Destroy(this.gameObject);
	}
}
