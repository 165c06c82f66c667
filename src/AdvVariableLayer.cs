/*
 * Holds the components of the adventure layer: the viewers, the menu buttons, the UI, the command
 * runner and the info manager. It combines their busy signals into one isProcess check.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// アドベンチャー用キャラデータ
/// </summary>
public class AdvVariableLayer : PrefabBehaviour {

	/// <summary>タイトルビュワー</summary>
	public GameObject titleViewr;

	/// <summary>メインビュワー</summary>
	public GameObject mainlViewr;

	/// <summary>ログビュワー</summary>
	public GameObject logViewr;

	/// <summary>アドベンチャーメニューボタン</summary>
	[Header("Component")]
	public AdvMenuButtonComponent advMenuButton;

	/// <summary>アドベンチャーUIコンポーネント</summary>
	public AdvUiComponent adventureUi;

	/// <summary>アドベンチャーコマンド管理</summary>
	public AdvCommand advCommand;

	/// <summary>スクリーンボタン</summary>
	[SerializeField]
	protected ButtonComponent btnScreen;
	
	/// <summary>アドベンチャー情報管理</summary>
	public AdvInfoManeger advInfoMgr;

	/// <summary>タイマー</summary>
	public Action callback;

	protected bool isTimer;
	protected bool isParallel;
	protected MstEpisodeSceneData tmpCurrentSceneData;
	protected TimeMeasurement timeMeasurement = new TimeMeasurement();
	protected bool isFinish;
	protected bool isEnd;
	protected bool isSkip;

	/// <summary>
	/// The checks run in order and stop at the first true one, so advCommand, adventureUi and
	/// advInfoMgr must be assigned before this is read while the base reports idle.
	/// </summary>
	public override bool isProcess {
		get {
			if (base.isProcess) {
				return true;
			}

			if (advCommand.isDoing) {
				return true;
			}

			if(adventureUi.isUiSetting)
				return true;

			return advInfoMgr.sequenceState == ADVENTURE_DEFINE.STATE.PROCESSING;
		}
	}

}
