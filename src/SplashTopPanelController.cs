/*
 * Steps through the splash images, then a privacy policy modal, then opens the title page.
 * SplashAnim walks STEP in order. It uses WaitSwitch to wait three seconds or for a tap, and
 * SwitchSplash to swap images behind the page transition. Update turns taps into isPushed only
 * while isFade is false. Since isFade starts true and only SwitchSplash clears it, the first logo
 * always waits the full interval. The PROTOCOL step ends when the modal's DONE handler sets END;
 * CANCEL reboots the splash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// スプラッシュ スクリプト
/// </summary>
public class SplashTopPanelController : PanelController 
{
	/// <summary>
	/// Indexed by STEP value, so element 0 is the first logo and element 2 the note.
	/// </summary>
	[SerializeField]private GameObject[] objSplashes;
	/// <summary>
	/// スプラッシュ表示時間
	/// </summary>
	const float INTERVAL = 3.0f;

	private STEP step;
	enum STEP{
		LOGO_GALNOVO,
		LOGO_BRIRATIA,
		NOTE,
		PROTOCOL,
		END,
	}

	private bool isPushed;

	/// <summary>
	/// ランダム音声フォルダ存在有無
	/// </summary>
	private bool isRandom;

	private CriFsBinder binder;

	private bool isFade = true;

	private void Update()
	{
		// フェード中以外はタップで次のスプラッシュへ
		if (!isFade && Input.GetMouseButtonDown (0)) 
		{
			isPushed = true;
		}
	}

	protected override void ViewActionPrep () 
	{
		// 0.9.0 ランダム音声あるかどうかも事前チェックに追加。フォルダは一時キャッシュなので、まとめなくてもいいかなと。
		if(System.IO.File.Exists
			(DEFINE_APP.FILE.TEMP_PATH + DEFINE_APP.FILE.GetFilePath (DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACB, "v_splash.acb", false)))
		{
			// When the random voice file exists in the temp cache it is queued for loading and
			// isRandom is recorded, so SplashAnim leaves the stored voice character unchanged.
			preDownLoad.AddAcb ("v_splash.acb", AppCriAtom.BIND_TYPE.TEMP, true);
			isRandom = true;
		}

		AppMgrs.page.pageTransition.ForceSet (true);

		AppMgrs.scene.CheckFrontActive (true);

		//最初は すべて非表示にする
		UtilComponent.SetActive (objSplashes, false);

		step = STEP.LOGO_GALNOVO;
		UtilComponent.SetActive (objSplashes [(int)step], true);

		base.ViewActionPrep ();
	}

	protected override void ViewActionWillAppear () 
	{
		base.ViewActionWillAppear ();

		StartCoroutine (SplashAnim ());
	}

	private IEnumerator SplashAnim()
	{
		yield return StartCoroutine (AppMgrs.page.pageTransition.CloseIE());
		
		if (step == STEP.LOGO_GALNOVO) 
		{
			//開いている状態を閉じる演出
			yield return StartCoroutine (WaitSwitch ());
			
			step = STEP.LOGO_BRIRATIA;

			//最初のボイスは切り替え表示のタイミングで
			yield return StartCoroutine (SwitchSplash (STEP.LOGO_BRIRATIA));
		}

		// 追加 ランダムボイスがあるかどうか。
		if (!isRandom) {
			// Without the file, character 1 is forced, so the D3 format plays v_splash_001_03;
			// with ID 7 it would be v_splash_007_03.
			Cache.user.SetRandomVoiceCharaID (1);
		}
		AppMgrs.audio.PlayVoice ("v_splash_" + Cache.user.GetRandomVoiceCharaID ().ToString ("D3") + "_03");

		yield return StartCoroutine (WaitSwitch ());

		step = STEP.NOTE;

		yield return StartCoroutine (SwitchSplash (STEP.NOTE));

		yield return StartCoroutine (WaitSwitch ());
		
		ShowProtcol ();

		// Skipped when ShowProtcol already set END for a user who accepted before; otherwise
		// polled each frame until DONE is pressed.
		while (step == STEP.PROTOCOL) 
		{
			yield return null;
		}
		
		AppMgrs.scene.Next(
			new TitlePageDisplayOption(),
			true
			);
	}

	//--------------------------------------------------------------------
	// スプラッシュ表示間隔（タップしたら次のスプラッシュ）
	//--------------------------------------------------------------------
	private IEnumerator WaitSwitch()
	{
		isPushed = false;
		// realtimeSinceStartup ignores Time.timeScale, so the three second interval holds even
		// when time is scaled; isPushed is cleared before and after so one tap advances only one
		// wait.
		float current = Time.realtimeSinceStartup;
		while (!isPushed && Time.realtimeSinceStartup - current < INTERVAL) 
		{
			yield return null;
		}
		
		isPushed = false;
	}

	//--------------------------------------------------------------------
	// スプラッシュ切り替え（切り替え中はタップ不可）
	//--------------------------------------------------------------------
	private IEnumerator SwitchSplash(STEP step)
	{
		//ここでのみ禁止
		isFade = true;

		AppMgrs.scene.CheckFrontActive (true);
		//開く
		yield return StartCoroutine (AppMgrs.page.pageTransition.OpenIE());
		
		UtilComponent.SetActive (objSplashes, false);
		// A STEP beyond the array length leaves every splash hidden instead of indexing past the
		// end.
		if (objSplashes.Length > (int)step) {
			UtilComponent.SetActive (objSplashes [(int)step], true);
		}
		
		//閉じる
		yield return StartCoroutine (AppMgrs.page.pageTransition.CloseIE());
		
		AppMgrs.scene.CheckFrontActive (false);

		// Taps count again only after the close transition finishes.
		isFade = false;
	}

	//--------------------------------------------------------------------
	// 個人情報保護方針
	//--------------------------------------------------------------------
	public void ShowProtcol(){

		// i 初めて かどうかのフラグを読み込んで
		// ii プロトコルボタンを見せる
		if (Cache.kvsLocal.isFirstProtcol) 
		{
			// FelloAppInit とかする 妖精初期化
			FelloInit ();

			// The user accepted on an earlier run, so push support is initialised and the step
			// ends without showing the modal.
			step = STEP.END;

		} else {

			step = STEP.PROTOCOL;

			ProtcolModalDisplayOption protcolModal = new ProtcolModalDisplayOption 
				(
				"Prefabs/Modal/Protcol/ProtocolModal",

				ProtcolModalController.ProtocolType.PROTOCOL
				);

			protcolModal.action = new Dictionary<BTN_TYPE, ModalBtnOption>
				{
					{BTN_TYPE.DONE, 
						new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, 
							(_ModalDisplayOption)=>
							{
								// Setting END lets SplashAnim's PROTOCOL loop exit, and the stored
								// accepted flag makes later launches skip the modal.
								step = STEP.END;
								//最初顔が終了した判定を記録
								Cache.kvsLocal.isFirstProtcol = true;

								// FelloAppInit とかする 妖精初期化
								FelloInit ();
							},
							true)

					},
					{BTN_TYPE.CANCEL, 
						new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL, 
							(_ModalDisplayOption)=>
							{
								// シーンをもう1度起動する.
								AppMgrs.app.RebootSplash();
							},
							true)
					},
				};

			AppMgrs.scene.ShowModal (
				protcolModal
			);
		}
	}

	private void FelloInit() {

		AppMgrs.felloPush.Init();

		//オーバーレイ権限がない場合、ダイアログを表示する
		if( MST_CONFIG.IS_DEBUG_MODE) Debug.Log (AppMgrs.felloPush.HasOverlayPermission());

		// Requests overlay permission only when it is missing.
		if (!AppMgrs.felloPush.HasOverlayPermission()) {
			AppMgrs.felloPush.RequestOverlayPermission (true);
		}

		if( MST_CONFIG.IS_DEBUG_MODE) Debug.Log (AppMgrs.felloPush.GetDeviceToken());
	}
}
