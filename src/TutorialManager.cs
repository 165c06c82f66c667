/*
 * Drives tutorial progress from master data and the user's cached state through a lazily created
 * singleton. NextAction walks an action list, picked by the user's tutorialActionId, with a shared
 * index and hands each action to TutorialViewer; SkipActionBeforeCommad and ForceCurrentStepAction
 * move that index so the following NextAction lands where wanted. GetNextTutorialStep, NextPage
 * and GetNextPageParam read the transition table for the current step, while the mask and panel
 * helpers forward to TutorialViewer only while isTutorial holds. SkipTutorial and ApiTutorialBlank
 * send step changes to the server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialManager
{
	//テスト用チュートリアルモード
	public enum TUTORIAL_MODE
	{
		NORMAL,				//NORMAL時
		SKIP_ALL,			//スキップ時
		SKIP_SHORT,
	}

	public TUTORIAL_MODE _tutorialMode;

	static TutorialManager _instance;

	public TUTORIAL_MODE tutorialMode
	{
		get
		{

			// Returns NORMAL whatever was assigned; the setter only stores _tutorialMode.
			return TUTORIAL_MODE.NORMAL;

		}
		set { _tutorialMode = value; }
	}


	//デバッグスキップチュートリアル
	static string[] DEBUG_MUST_TUTORIAL_STEPS1 = new string[]
	{
		"STORY_1",
		"ROOM_SET_ROOM_ITEM",
		"ROOM_SET_ROOM_NAME",
		"RECEPTION_NORMAL_EXPLAN_1",
		"ORDER_GOLD",
		"ORDER_CRYSTAL",
		"LAST",
		"TUTORIAL_END",

	};

	static string[] DEBUG_MUST_TUTORIAL_SKIP_ALL = new string[]
	{
		"STORY_1",
		"LAST",
		"TUTORIAL_END",

	};

	//デバッグで強制的に通るチュートリアルへ
	string[] debugMustTutorialStep
	{
		get
		{
			// SKIP_SHORT maps to the longer step list, SKIP_ALL to the three-step list, and any
			// other mode to null.
			switch (tutorialMode)
			{
				case TUTORIAL_MODE.SKIP_SHORT:
					return DEBUG_MUST_TUTORIAL_STEPS1;
				case TUTORIAL_MODE.SKIP_ALL:
					return DEBUG_MUST_TUTORIAL_SKIP_ALL;
				default: return null;
			}
		}
	}

	public static TutorialManager instance
	{
		get
		{
			// Reset sets this back to null, so the next access builds a fresh manager with no
			// loaded action list and index 0.
			if (_instance == null)
				_instance = new TutorialManager();

			return _instance;
		}
	}

	public static void Reset()
	{
		_instance = null;
		TutorialViewer.DestoryInstance();
	}

	public bool isTutorial
	{
		get
		{
			// Login is checked first, so a logged-out user never counts as in the tutorial.
			return Cache.user.isLogined && Cache.user.param.isTutorial;
		}
	}

	public bool isDebugSkipTutorial
	{
		get
		{
			return false;
		}
	}

	// 現在のステップのアクション
	//
	IList<MstFrontTutorialActionData> currentStepActionData;
	// 現在のステップのアクションのインデックス
	//
	int currentStepActionIndex;

	// チュートリアルボイスのリスト
	//
	public string[] _tutorialVoiceNames;

	public MstFrontTutorialActionData currentActionData
	{
		get
		{	
			// Yields null once the index has moved past the end of the list.
			if( currentStepActionIndex < currentStepActionData.Count ){
				return currentStepActionData[currentStepActionIndex];
			}
			return null;
		}
	}

	// 予め設定されているチュートリアルボイスを返す。
	//
	public string[] tutorialVoiceNames
	{
		get
		{
			// Built once and cached: voice names from every action list in master data, in
			// first-seen order, skipping empty and repeated names.
			if( _tutorialVoiceNames != null ){
				return _tutorialVoiceNames;
			}

			var names = new List<string>();
			foreach( var action in Cache.mst.frontTutorialAction ){
				for( var i = 0; i < action.Value.Count; ++i ){
					if( !string.IsNullOrEmpty(action.Value[i].voiceFileName) && !names.Contains(action.Value[i].voiceFileName) ){
						names.Add(action.Value[i].voiceFileName);
					}
				}
			}
			_tutorialVoiceNames = names.ToArray();
			return _tutorialVoiceNames;
		}
	}

	//ステップ取得
	public int GetTutorialStep(int tutorialStep)
	{
		return tutorialStep;
	}

	//次のアクションを取得
	public void SkipActionBeforeCommad(string commandName){

		if( currentStepActionData == null ){
			currentStepActionData = GetTutorialAction();
		}

		// Finds the first action at or after the current index whose command matches and parks the
		// index one before it, so the next NextAction shows it; for example, current 2 and a match
		// at 5 give index 4, then NextAction moves to 5. A match at index 0 gives -1, and the
		// index is left unchanged, as it is when nothing matches.
		var targetStepActionIndex = -1;
		for( var nextStepActionIndex = currentStepActionIndex; nextStepActionIndex < currentStepActionData.Count; ++nextStepActionIndex ){
			if (commandName.Equals(currentStepActionData[nextStepActionIndex].command))
			{
				targetStepActionIndex = nextStepActionIndex - 1;
				break;
			}
		}
		if( targetStepActionIndex >= 0 ){
			currentStepActionIndex = targetStepActionIndex;
		}
	}

	//次のアクションを取得
	public void ForceCurrentStepAction( int stepIndex ){
		// GetTutorialAction sets the index to stepIndex - 1, so the next NextAction shows element
		// stepIndex; for example, 3 gives index 2, then 3.
		currentStepActionData = GetTutorialAction(stepIndex);
	}

	//次のアクションを取得
	public bool NextAction(){

		//チュートリアル中でないなら何もしない
		if (!Cache.user.param.isTutorial)
		{
			TutorialViewer.DestoryInstance();
			return false;
		}

		// Incremented before any list is loaded: on the first call the index goes from 0 to 1,
		// loading resets it to 0, and element 0 is shown.
		currentStepActionIndex++;

		if( currentStepActionData == null ){
			currentStepActionData = GetTutorialAction();
		}

		if( currentStepActionData == null ){
			return false;
		}

		//アクションを超えていたら最初のアクションに強制的に進む
		if ( currentStepActionIndex >= currentStepActionData.Count )
		{
			// Reloads using the user's current tutorialActionId and resets the index to 0, so the
			// first action of the list for that id is shown.
			currentStepActionData = GetTutorialAction();
		}

		var actionData = currentStepActionData[currentStepActionIndex];
		TutorialViewer.instance.InitNextAction(actionData);
		return true;
	}

	public int GetNextTutorialStep(string apiName, int currentTutorialStep)
	{
		if (!Cache.user.param.isTutorial)
		{
			return -1;
		}

		//次のステップが存在しない
		if (!Cache.mst.tutorialTransition.ContainsKey(currentTutorialStep))
		{
			return -1;
		}

		//遷移条件を実行していないなら
		if (!apiName.Equals(Cache.mst.tutorialTransition[currentTutorialStep].tutorialStepIncrementApi))
		{
			return currentTutorialStep;
		}

		//現在のステップのインデックス番号を取り出す
		var index = System.Array.IndexOf(Cache.mst.tutorialStepIds, currentTutorialStep);

		//次のステップがなければ
		if (index < 0 || index >= Cache.mst.tutorialStepIds.Length - 1)
		{
			return currentTutorialStep;
		}

		//通過条件を満たしているなら次のステップを取得して返す
		var nextTutorialStep = Cache.mst.tutorialStepIds[index + 1];
		return nextTutorialStep;
	}


	//画面遷移
	public bool NextPage()
	{
		//チュートリアル中でないなら何もしない
		if (!Cache.user.param.isTutorial)
		{
			return false;
		}

		//次のステップが存在しない
		if (!Cache.mst.tutorialTransition.ContainsKey(Cache.user.param.tutorialStep))
		{
			return false;
		}
		
		// The page parameter for the user's current step decides the scene to move to.
		var param = Cache.mst.tutorialTransition[Cache.user.param.tutorialStep].pageParam;

		AppMgrs.scene.Next(param);

		return true;
	}

	//画面遷移で遷移する画面のパラメータを取得
	public AppData GetNextPageParam()
	{
		//チュートリアル中でないなら何もしない
		if (!Cache.user.param.isTutorial)
		{
			return null;
		}

		//次のステップが存在しない
		if (!Cache.mst.tutorialTransition.ContainsKey(Cache.user.param.tutorialStep))
		{
			return null;
		}

		return Cache.mst.tutorialTransition[Cache.user.param.tutorialStep].pageParam;
	}

	public PageDisplayOption GetNextPageDisplayOption()
	{
		AppData nextPageParam = GetNextPageParam();


        // The parameter can be null here when GetNextPageParam finds no transition.
        return ParamPageDisplayOption.GetPageOptByParam(nextPageParam);
	}
	
	// チュートリアルのステップごとに異なるボタン表示/
	//
	IList<MstFrontTutorialActionData> GetTutorialAction( int firstStepIndex = 1 ){

		var tutorialActionId = Cache.user.param.tutorialActionId;
		
		if (!Cache.mst.frontTutorialAction.ContainsKey(tutorialActionId))
		{
			// On failure the index is left untouched; it is only reset once an entry exists.
			AppDebug.LogError("Don't have tutorial step!", "Develop");
			return null;
		}
		currentStepActionIndex = firstStepIndex - 1;
		return Cache.mst.frontTutorialAction[tutorialActionId];
	}

	//ハイライト設定(画像)
	public void AddMaskObject(Transform target, bool isShowArrow = true)
	{
		if (isTutorial)
		{
			//アクションがあるなら出す
			if (isShowArrow)
			{
				// With an arrow, the current action's parameter goes to the viewer, or null when
				// no action is current.
				var param = currentActionData != null ? currentActionData.parameter : null;
				TutorialViewer.instance.MoveMaskObject(target,param);
			}
			//矢印を表示しないなら
			else
			{
				TutorialViewer.instance.MoveMaskObject(target, null, true);
			}
		}
	}

	//ハイライト設定(画像)
	public void AddMaskObject(Transform target, TutorialViewer.ARROW_DIRECTION arrowDirection , Vector2 targetSize)
	{
		if (isTutorial)
		{
			TutorialViewer.instance.MoveMaskObject(target, arrowDirection, targetSize, true);
		}

	}

	//矢印表示
	public void CreateArrow(TutorialViewer.ARROW_DIRECTION direction, Vector2 targetSize, Transform target)
	{
		// Unlike the other helpers, this does not check isTutorial.
		var arrow = TutorialViewer.instance.CreateArrow(direction, targetSize, target);
		TutorialViewer.instance.SetArrowTween(arrow, direction);
	}

	//パネル画像変更
	public void ChangePanel()
	{
		if (isTutorial)
		{
			TutorialViewer.instance.ChangePanel();
		}
	}		

	//ガベージボタン解放
	public void ReturnMaskAll()
	{
		if (isTutorial)
		{
			TutorialViewer.instance.ReturnMaskAll();
		}
	}

	//擬似チュートリアルステップ増加
	public void ApiTutorialBlank(System.Action<ServerAccess, AppData> cb = null)
	{
		if (cb == null)
		{
			// By default, NextAction runs when the access calls back.
			cb = ApiTutorialBlankSuccess;
		}

		ServerAccess serverAccess = new ApiAccess("util/tutorial", null, cb);
		AppMgrs.access.AccessSet(serverAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	void ApiTutorialBlankSuccess(ServerAccess access, AppData success)
	{
		AppMgrs.tutorial.NextAction();
	}

	// オブジェクトを複製
	//
	public Transform TutorialCopyObj(Transform transform)
	{
		// The clone is put under the same parent at the original's sibling index, taking its place
		// in layout order, and the original is hidden.
		var trans = UnityEngine.Object.Instantiate(transform.gameObject, transform.parent);
		trans.transform.SetSiblingIndex(transform.GetSiblingIndex());

		UtilComponent.SetActive(transform,false);

		return trans.transform;
	}

	// ボタンを複製
	//
	public ButtonComponent TutorialCopyButton(Transform transform)
	{
		var trans = TutorialCopyObj(transform);
		var btn   = trans.GetComponent<ButtonComponent>();
		// Makes sure the clone has a ButtonComponent, adding one if it lacks it.
		if( btn == null ){
			btn = trans.gameObject.AddComponent<ButtonComponent>();
		}
		return btn;
	}

	public void SkipTutorial(System.Action cb)
	{
		//名前設定前の場合、ステップを先に進めて名前変更モーダルを上げる
		if (Cache.user.param.tutorialStep < Cache.mst.GetTutorialStepByKey("STORY_1_NAME_SETED"))
		{
			ServerAccess access = new ApiAccess("util/tutorial", new Dictionary<object, object>
			{
				{ "tutorial_step", Cache.mst.GetTutorialStepByKey("STORY_1") },
			}, (_access, _appData) =>
			{
				AppMgrs.scene.ShowModal(new ProfileUserNameChangeModalDisplayOption("Prefabs/Modal/Profile/TutorialProfileUserNameChangeModal",
					() =>
				{
					SkipTutorial(cb);
				}));
			});
			AppMgrs.access.AccessSet(access, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
			return;
		}

		if (tutorialMode.Equals(TUTORIAL_MODE.SKIP_ALL))
		{
			//サーバサイドで最終ステップまで進める
			var access = new ApiAccess("room/status/get_user_room", new Dictionary<object, object>
			{
				{ "user_id", Cache.user.param.userId },
				{ "room_id", Cache.user.param.mainRoomId },
				{ "tutorial_step", Cache.mst.GetTutorialStepByKey("LAST") },
			}, (_access, _appData) =>
			{
				if (cb != null)
				{
					cb();
				}
			});
			AppMgrs.access.AccessSet(access, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
			return;
		}

		// In every other case cb runs at once, with no server call.
		if (cb != null)
		{
			cb();
		}
	}
}
