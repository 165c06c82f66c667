/*
 * Runs the screen between stages: a row of parts, one per stage, and a character card placed on
 * the previous stage's part that then plays its animation, followed by a tap that starts the
 * countdown. SetContext stores the stage numbers, controller and countdown callback, and hooks up
 * the animation end and the advance button. SetListener then shows the screen, building the parts
 * only when isFirstStage is set. When the card animation ends, or at once for the first stage, the
 * tap screen appears and isFinish lets a single OnAdvance start the countdown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageChangeManager : MonoBehaviour {

	[SerializeField]
	private Transform trCardCharaParent;

	[SerializeField]
	private Animation animCardChara;

	[SerializeField]
	private GameObject objStageChangeParts;

	[SerializeField]
	private Transform trStagePartsParent;

	[SerializeField]
	private GMOrderCountdown countDown;

	[SerializeField]
	private Text txtStageTitle;

	[SerializeField]
	private GameObject objTapScreen;

	[SerializeField]
	private ButtonComponent btnAdvance;

	public delegate void OnClickNext();

	private int nextStage;

	private int totalStageCount;

	private bool isFinish;

	private ReceptionGameBasePanelController controller;

	private System.Action callbackFinishCountDown;

	private List<GameObject> objStageList = new List<GameObject>();
	private readonly float stagePartsWidth = 160f;

	public void SetContext( int nextStage, int totalStageCount, ReceptionGameBasePanelController controller, System.Action callbackFinishCountDown) {
		this.nextStage = nextStage;
		// In the tutorial only one part is built, whatever count is passed.
		this.totalStageCount = AppMgrs.tutorial.isTutorial ? 1 : totalStageCount;
		this.controller = controller;
		this.callbackFinishCountDown = callbackFinishCountDown;

		this.animCardChara.GetComponent<AnimationEndHandler>().Init( this.OnFinishAnimation );
		this.btnAdvance.BtnInit( this.OnAdvance, ButtonComponent.Trigger.OnClick );
	}

	public void SetListener( OnClickNext callback, bool isFirstStage = false ) {
		this.gameObject.SetActive ( true );
		UtilComponent.SetActive(objTapScreen, false);

		int stageNum = isFirstStage ? 1 : nextStage;

		this.txtStageTitle.text = string.Format( "STAGE {0}", stageNum );

		AppDebug.LogError("stageNum === " + stageNum, "Develop");
		AppDebug.LogError("this.nextStage === " + this.nextStage, "Develop");

		isFinish = false;

		// The width fits every part: 5 stages at 160 each give 800.
		this.trStagePartsParent.GetComponent<RectTransform>().sizeDelta = new Vector2(stagePartsWidth * totalStageCount, 0f);

		// はじめに呼ばれたら生成
		if(isFirstStage) {
			// Parts enter objStageList only here, so later calls rely on an earlier call with
			// isFirstStage having built them.
			for(int i = 0 ; i < this.totalStageCount ; i++) {
				GameObject objStagePartsTmp = Instantiate(objStageChangeParts, this.trStagePartsParent);
				objStagePartsTmp.transform.localPosition = Vector3.zero;
				objStagePartsTmp.transform.localScale = Vector3.one;

				GameStageChangeParts gameStageChangePartsTmp = objStagePartsTmp.GetComponent<GameStageChangeParts>();
				// Inside this block isFirstStage is true, so every part receives true as the
				// second argument; the third argument is true only for the last part.
				gameStageChangePartsTmp.Init( i + 1, isFirstStage || i + 1 == nextStage && !isFirstStage, i + 1 == this.totalStageCount );
				objStagePartsTmp.SetActive(true);

				objStageList.Add(objStagePartsTmp);
			}
		}

		// 移動させる親を変更
		int targetStage = isFirstStage ? 0 : stageNum - 2;
		// The card is attached to the previous stage's part: moving to stage 3 uses index 1, the
		// part numbered 2, and the first stage uses index 0.
		trCardCharaParent.transform.parent = objStageList[targetStage].gameObject.transform;
		trCardCharaParent.transform.localPosition = Vector3.zero;

		if(isFirstStage) {
			this.OnFinishAnimation();
		} else {
			animCardChara.Play();
		}
	}

	private void OnFinishAnimation(){
		UtilComponent.SetActive(objTapScreen, true);
		isFinish = true;
	}

	private void ShowCountDown(){
		this.countDown.gameObject.SetActive ( true );
		this.countDown.SetListener( controller ,this.callbackFinishCountDown );
		this.countDown.SetStageNumber( 0, nextStage );
	}

	public void SetCharaInfo(int costumeId) {
		// アニメキャラクター設定
		RoomResourcesPreload.instance.SetAvatar(costumeId, () => {
			AvatarModelRoot.Option opt = new AvatarModelRoot.Option( DEFINE_APP.AVATAR.DIRECTION.RIGHT_FRONT, 3u );
			AvatarSimpleGenerator.Get(costumeId, this.animCardChara.transform, opt, DEFINE_APP.LAYERS.AVATAR, DEFINE_APP.SORTING_LAYERS.Default.ToString(), 4000 );
		}, true );
	}

	private GameObject PrefabInstantiate (GameObject parent, GameObject src) {
		GameObject srcTmp = (GameObject)GameObject.Instantiate( src );
		srcTmp.transform.parent = parent.transform;
		srcTmp.transform.localScale = new Vector3( 1f,1f,1f );
		srcTmp.transform.localPosition = new Vector3( 0f,0f,0f );
		srcTmp.transform.localRotation = new Quaternion( 0f,0f,0f,0f );

		return srcTmp;
	}
		
	public void OnAdvance() {
		// Clearing isFinish first means repeated taps start the countdown only once per
		// SetListener.
		if ( isFinish ) {
			isFinish = false;
			this.ShowCountDown();
		}
	}
}
