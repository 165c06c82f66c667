/*
 * Shows a modal where the player picks a customer by difficulty (easy, normal, hard) and confirms
 * the choice. ViewActionPrep hides the object and requests the customer list. AccessSuccess parses
 * the list into customerDict, queues thumbnails and resumes the base prep, after which
 * ViewActionInstantiate builds one view per customer and restores or defaults the selection.
 * Difficulty buttons go through SwitchDifficulty, which swaps the visible parent, sprites and
 * corner colors and selects the first customer; OnSelectCustomer marks one view selected and
 * refreshes the info panel. OnConfirm checks stamina before passing the customer to the caller's
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReceptionEventCustomerSelectModalController : ModalController
{
	// 現在選択されているお客さんのデータ
	ReceptionCustomerDataView selectedCustomerDataView;

	// 選択されている難易度
	DEFINE_APP.RECEPTION.DIFFICULTY selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL;

	// 難易度に対応した常駐型のお客さんのデータリスト
	Dictionary<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerData>> customerDict;

	// 難易度に対応したお客さんのViewデータリスト
	Dictionary<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerDataView>> customerDataViewDict;

	// UI：画面内オブジェクト ---------------------------------------------

	[Header("画面内上部難易度ボタン")]
	[SerializeField]
	ButtonComponent easyButton;
	[SerializeField]
	ButtonComponent normalButton;
	[SerializeField]
	ButtonComponent hardButton;
	[SerializeField]
	SpriteAtlasUV sprEasyButton;
	[SerializeField]
	SpriteAtlasUV sprNormalButton;
	[SerializeField]
	SpriteAtlasUV sprHardButton;
	[SerializeField]
	SpriteAtlasUV sprTitleBg;

	[Header("画面内中央部難易度別お客さんの親オブジェクト")]
	[SerializeField]
	Transform trParentEasy;
	[SerializeField]
	Transform trParentNormal;
	[SerializeField]
	Transform trParentHard;

	[Header("画面内下部お客さんの情報")]
	[SerializeField]
	SpriteAtlasUV sprCustomerAttributeIcon;
	[SerializeField]
	Text txtCustomerName;
	[SerializeField]
	Text txtStamina;
	[SerializeField]
	Text txtRecommendValue;
	[SerializeField]
	ButtonComponent confirmButton; // 決定ボタン

	[Header("選択された難易度によって表示を切り替えるもの")]
	[SerializeField]
	SpriteAtlasUV sprDiff;
	[SerializeField]
	Image imgAttributerBg;
	[SerializeField]
	Image[] imgCorners;
	/// <summary>
	/// SetCornerColor reads index 0 for easy or any unlisted value, 1 for normal and 2 for hard, so
	/// this needs at least three entries.
	/// </summary>
	[SerializeField]
	Color[] colCorners;

	/// <summary>
	/// Button callbacks are bound once here, while data-dependent setup waits for the server
	/// response.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		easyButton.BtnInit(OnEasyButton);
		normalButton.BtnInit(OnNormalButton);
		hardButton.BtnInit(OnHardButton);
		confirmButton.BtnInit(OnConfirm);
	}

	protected override void ViewActionPrep()
	{
		// view側で初期化が終わるまでは見えないようにしておく
		UtilComponent.SetActive(gameObject, false);

		// The request sends no parameters and handles only success; base.ViewActionPrep is called
		// from AccessSuccess instead of here, so the modal's lifecycle continues only after the
		// data arrives.
		ApiAccess apiAccess = new ApiAccess(
			apiName: "battle/list/index",
			argParams: new Dictionary<object, object>(),
			accessSuccess: AccessSuccess
		);

		AppMgrs.access.AccessSet(access: apiAccess, loaderType: DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	// 通信成功時
	private void AccessSuccess(ServerAccess serverAccess, AppData appData)
	{
		// データ更新が成功したら実行される

		// データが常駐型かどうか
		customerDict = new Dictionary<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerData>>();
		// All three keys are added up front so later lookups by difficulty never miss, even when
		// the server sends no customers for one.
		customerDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.EASY, new List<ReceptionCustomerData>());
		customerDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL, new List<ReceptionCustomerData>());
		customerDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.HARD, new List<ReceptionCustomerData>());

		AppData customerListData = appData["action"]["customer_list"];
		// Sub-lists are keyed by the lowercased enum name, e.g. DIFFICULTY.HARD reads the "hard"
		// entry of customer_list.
		AppData easyCustomerListDatasAppData = customerListData[DEFINE_APP.RECEPTION.DIFFICULTY.EASY.ToString().ToLower()];
		AppData normalCustomerListData = customerListData[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL.ToString().ToLower()];
		AppData hardCustomerListData = customerListData[DEFINE_APP.RECEPTION.DIFFICULTY.HARD.ToString().ToLower()];
		foreach(AppData easyCustomerListData in easyCustomerListDatasAppData)
		{
			// Every customer here is built with the COMMON customer type, whichever difficulty it
			// comes from.
			ReceptionCustomerData customerData = new ReceptionCustomerData(easyCustomerListData, DEFINE_APP.RECEPTION.CUSTOMER.COMMON);
			customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY].Add(customerData);
		}
		foreach(AppData normalDataCustomerListData in normalCustomerListData)
		{
			ReceptionCustomerData customerData = new ReceptionCustomerData(normalDataCustomerListData, DEFINE_APP.RECEPTION.CUSTOMER.COMMON);
			customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL].Add(customerData);
		}
		foreach(AppData hardDataCustomerListData in hardCustomerListData)
		{
			ReceptionCustomerData customerData = new ReceptionCustomerData(hardDataCustomerListData, DEFINE_APP.RECEPTION.CUSTOMER.COMMON);
			customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD].Add(customerData);
		}
		// 先読み画像の決定(プレハブに設定できれば不要な処理)
		foreach(KeyValuePair<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerData>> pair in customerDict)
		{
			for(int i = 0; i < pair.Value.Count; ++i)
			{
				// The thumbnail name is formatted from the customer id and attribute id and queued
				// in preDownLoad for advance loading.
				string imageName = string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[DEFINE_APP.FILE.IMAGE_TYPE.RECEPTION_CUSTOMER_THUMBNAIL], pair.Value[i].mstCustomer.customerId, pair.Value[i].attributeId);
				preDownLoad.AddImage(imageName);
			}
		}

		// Typeの取得
		var typeOption = GetOption<ReceptionEventCustomerSelectModalDisplayOption>();

		// 親オブジェクトにreceptionEventCustomerSelectModalに渡す関数が設定されていれば渡す
		if(typeOption.callbackReadyModal != null)
		{
			// Lets the opener react once the list has loaded, before the base prep step continues.
			typeOption.callbackReadyModal();
		}

		base.ViewActionPrep();
	}

	protected override void ViewActionInstantiate()
	{
		// Relies on customerDict from AccessSuccess; if the response has not been handled yet,
		// customerDict is null and the loops below throw.
		ReceptionEventCustomerSelectModalDisplayOption option = GetOption<ReceptionEventCustomerSelectModalDisplayOption>();
		// 追加前の残留要素を削除する
		UtilComponent.DestroyChildren(trParentEasy);
		// Clearing the existing children of all three parents means each run shows exactly the
		// views built below.
		UtilComponent.DestroyChildren(trParentNormal);
		UtilComponent.DestroyChildren(trParentHard);

		customerDataViewDict = new Dictionary<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerDataView>>();
		customerDataViewDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.EASY, new List<ReceptionCustomerDataView>());
		customerDataViewDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL, new List<ReceptionCustomerDataView>());
		customerDataViewDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.HARD, new List<ReceptionCustomerDataView>());
		// The three loops differ only in difficulty and parent: each loads the common customer
		// prefab, binds OnSelectCustomer as its click callback, shows it and records it in
		// customerDataViewDict.
		for(int i = 0; i < customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY].Count; ++i)
		{
			// 常駐型お客さんの作成
			ReceptionCustomerDataView customerDataView = PrefabBehaviour.Load<ReceptionCustomerDataView>(
				prefabPath: "Prefabs/Parts/Reception/ReceptionCommonCustomerDataView",
				parentTr: trParentEasy
			);
			customerDataView.Init(
				data: customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY][i],
				callbackSelectCustomer: OnSelectCustomer
			);
			customerDataView.Show();

			customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY].Add(customerDataView);
		}

		for(int i = 0; i < customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL].Count; ++i)
		{
			// 常駐型お客さんの作成
			ReceptionCustomerDataView customerDataView = PrefabBehaviour.Load<ReceptionCustomerDataView>(
				prefabPath: "Prefabs/Parts/Reception/ReceptionCommonCustomerDataView",
				parentTr: trParentNormal
			);
			customerDataView.Init(
				data: customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL][i],
				callbackSelectCustomer: OnSelectCustomer
			);
			customerDataView.Show();

			customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL].Add(customerDataView);
		}

		for(int i = 0; i < customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD].Count; ++i)
		{
			// 常駐型お客さんの作成
			ReceptionCustomerDataView customerDataView = PrefabBehaviour.Load<ReceptionCustomerDataView>(
				prefabPath: "Prefabs/Parts/Reception/ReceptionCommonCustomerDataView",
				parentTr: trParentHard
			);
			customerDataView.Init(
				data: customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD][i],
				callbackSelectCustomer: OnSelectCustomer
			);
			customerDataView.Show();

			customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD].Add(customerDataView);
		}

		// A previous choice is restored only when it exists and is an EVENT customer; anything
		// else falls through to the easy tab.
		if(option.receptionContext.selectedCustomer != null && option.receptionContext.selectedCustomer.customerType == DEFINE_APP.RECEPTION.CUSTOMER.EVENT)
		{
			switch(option.receptionContext.selectedCustomer.difficultyId)
			{
				case DEFINE_APP.RECEPTION.DIFFICULTY.EASY:
					// Setting a different difficulty first defeats OnEasyButton's same-value
					// guard; if the field already held EASY, the call would return without
					// switching or selecting.
					selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL; // 切り替えられるようにするため
					OnEasyButton();

					// SwitchDifficulty has already selected the first easy customer; this search
					// replaces it with the customer whose id matches, and if none matches the
					// first stays selected.
					for(int i = 0; i < customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY].Count; ++i)
					{
						if(option.receptionContext.selectedCustomer.customerId == customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY][i].customer.customerId)
						{
							OnSelectCustomer(customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY][i]);	
							break;
						}
					}
					break;
				case DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL:
					// EASY is used here because NORMAL is the value OnNormalButton would return
					// early on.
					selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.EASY; // 切り替えられるようにするため
					OnNormalButton();

					for(int i = 0; i < customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL].Count; ++i)
					{
						if(option.receptionContext.selectedCustomer.customerId == customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL][i].customer.customerId)
						{
							OnSelectCustomer(customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL][i]);	
							break;
						}
					}

					break;
				case DEFINE_APP.RECEPTION.DIFFICULTY.HARD:
					selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL; // 切り替えられるようにするため
					OnHardButton();

					for(int i = 0; i < customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD].Count; ++i)
					{
						if(option.receptionContext.selectedCustomer.customerId == customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD][i].customer.customerId)
						{
							OnSelectCustomer(customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD][i]);	
							break;
						}
					}

					break;
			}
		}
		else
		{
			// 最初は簡単から行くようにしておく
			OnEasyButton();
		}

		// Advances the tutorial only after the views and the selection exist, since the mask steps
		// in CallTutorialAction copy the easy button and the selected customer view.
		AppMgrs.tutorial.NextAction();

		base.ViewActionInstantiate();
	}

	private void InitBonus()
	{
	}

	private void SetBonusSprite(int bonusType)
	{
	}

	public override bool isCallTutorialAction { get{ return true; } }
	/// <summary>
	/// Handles only the mask command, moving the highlight from the easy button to the selected
	/// customer and then the confirm button; other commands or targets do nothing.
	/// </summary>
	public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
	{
		switch(tutorialAction.command)   
		{
			// チュートリアルアクションコマンド
			case "mask":
				switch((string)tutorialAction.parameter["target"])
				{
					case "select_reception_difficulty":
						// ボタンを操作可能、他のUIは非操作状態に
						SetDisableLayout(easyButton.gameObject);
						// The copied button only advances the tutorial and does not call
						// OnEasyButton.
						var easyButtonCopy = AppMgrs.tutorial.TutorialCopyButton(easyButton.transform);
						easyButtonCopy.BtnInit(() => {
							// コピーボタンのコールバックに、元のボタンを押された時の処理を行うように設定
							AppMgrs.tutorial.NextAction();
						});
						AppMgrs.tutorial.AddMaskObject(easyButtonCopy.transform);
						break;
					case "select_reception_customer":
						AppMgrs.tutorial.ReturnMaskAll();
						// The original easy button is reactivated after the masks are cleared, and
						// the layout around the easy customers is disabled before the selected
						// customer is copied.
						UtilComponent.SetActive(easyButton, true);
						SetDisableLayout(trParentEasy.gameObject);
						// selectedCustomerDataView must be set by now; it is the customer picked
						// during instantiation, the first easy one unless a saved selection
						// applied.
						var customerCopy = AppMgrs.tutorial.TutorialCopyButton(selectedCustomerDataView.transform);
						customerCopy.BtnInit(() => {
							// コピーボタンのコールバックに、元のボタンを押された時の処理を行うように設定
							AppMgrs.tutorial.NextAction();
						});
						AppMgrs.tutorial.AddMaskObject(customerCopy.transform);
						break;
					case "select_reception_done":
						AppMgrs.tutorial.ReturnMaskAll();
						// The original customer view is reactivated and the real confirm button is
						// masked directly, so pressing it runs OnConfirm, which clears the masks.
						UtilComponent.SetActive(selectedCustomerDataView, true);
						AppMgrs.tutorial.AddMaskObject(confirmButton.transform);
						break;
				}
				break;
		}
	}

	// コールバック関数 : 難易度に応じた常駐型お客さん表示切り替え -------------------------------------------
	// 簡単ボタンが押されたら
	private void OnEasyButton()
	{
		// The guard makes a tap on the active tab a no-op and keeps the current selection; callers
		// that must force a switch set a different difficulty first.
		if(selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.EASY))
		{
			return;
		}

		selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.EASY;
		SwitchDifficulty();
	}

	// 普通ボタンが押されたら
	private void OnNormalButton()
	{
		if(selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL))
		{
			return;
		}

		selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL;
		SwitchDifficulty();
	}

	// 難しいボタンが押されたら
	private void OnHardButton()
	{
		if(selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.HARD))
		{
			return;
		}

		selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.HARD;
		SwitchDifficulty();
	}

	// 難易度の切り替え（表示を切り替えるだけ）
	private void SwitchDifficulty()
	{
		// Order matters: all parents and button sprites are reset before the chosen one is turned
		// on, and a customer is selected before SetText reads it.
		UnActivateParents();
		ActivateParentSelectedDifficulty();
		// Always selects the first customer of the new difficulty; an empty list for that
		// difficulty makes this index throw.
		OnSelectCustomer(customerDataViewDict[selectedDifficulty][0]); // 要素0番に固定
		SetText();
		SetCornerColor();

		// e.g. HARD gives the sprite name "difficulty_hard"; SetNativeSize then resizes the image
		// to that sprite.
		sprDiff.spriteName = "difficulty_" + selectedDifficulty.ToString().ToLower();
		sprDiff.SetNativeSize();
	}

	// 難易度に応じて四隅の色を変える
	private void SetCornerColor()
	{
		// Defaults to index 0, which covers EASY and any value not listed below.
		var color = colCorners[0];
		switch(selectedDifficulty)
		{
			case DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL:
				color = colCorners[1];
				break;
			case DEFINE_APP.RECEPTION.DIFFICULTY.HARD:
				color = colCorners[2];
				break;
		}

		for(int i = 0 ; i < imgCorners.Length; ++i)
		{
			UtilComponent.SetImageColor(imgCorners[i], color);
		}
	}

	// 親オブジェクトを非アクティヴ化する
	private void UnActivateParents()
	{
		// Every button gets the gray sprite here; ActivateParentSelectedDifficulty then overwrites
		// only the chosen one.
		string spriteName = "button_difficulty_gray";
		UtilComponent.SetActive(trParentEasy, false);
		UtilComponent.SetActive(trParentNormal, false);
		UtilComponent.SetActive(trParentHard, false);

		UtilComponent.SetSpriteAtlasUV(sprEasyButton, spriteName);
		UtilComponent.SetSpriteAtlasUV(sprNormalButton, spriteName);
		UtilComponent.SetSpriteAtlasUV(sprHardButton, spriteName);
	}

	// 選択された難易度の親をアクティヴ化する
	private void ActivateParentSelectedDifficulty()
	{
		string[] difficultyStr = {"easy", "normal", "hard"};
		// The index treats the enum values as 1, 2, 3 in easy, normal, hard order, e.g. a value of
		// 2 yields "difficulty_button_normal".
		string spriteName = string.Format("difficulty_button_{0}", difficultyStr[(int)selectedDifficulty - 1]);

		if(selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.EASY))
		{	// 簡単
			UtilComponent.SetActive(trParentEasy, true);
			UtilComponent.SetSpriteAtlasUV(sprEasyButton, spriteName);
		}
		else if(selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL))
		{	// 普通
			UtilComponent.SetActive(trParentNormal, true);
			UtilComponent.SetSpriteAtlasUV(sprNormalButton, spriteName);
		}
		else if(selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.HARD))
		{	// 難しい
			UtilComponent.SetActive(trParentHard, true);
			UtilComponent.SetSpriteAtlasUV(sprHardButton, spriteName);
		}
	}

	// コールバック関数 : 特定の難易度に所属するお客さんが1人だけ選択状態になるようにする -------------------------------------------
	// 選択状態解除（全て）
	private void UnSelectedCustomer()
	{
		// Only views of the current difficulty are cleared; views under the other, hidden parents
		// keep their state.
		for(int i = 0; i < customerDataViewDict[selectedDifficulty].Count; ++i)
		{
			customerDataViewDict[selectedDifficulty][i].SetStatusUnSelected();
		}
	}

	// 要素を選択状態にする
	private void OnSelectCustomer(ReceptionCustomerDataView dataView)
	{
		// 一度全てを選択状態解除する
		UnSelectedCustomer();

		// 選択されているお客さんを代入
		selectedCustomerDataView = dataView;
		selectedCustomerDataView.SetStatusSelected();
		// 表示切り替え
		SetText();
		// The color table is indexed from zero while attributeId counts from one, e.g. attributeId
		// 3 picks the third color.
		UtilComponent.SetImageColor(imgAttributerBg, DEFINE_APP.COLOR.customerAttrColors[(int)selectedCustomerDataView.customer.attributeId-1]);

		// くりっくにより変化したdataをリストに再登録
		for(int i = 0; i < customerDataViewDict[selectedDifficulty].Count; ++i)
		{
			if(customerDataViewDict[selectedDifficulty][i].Equals(dataView))
			{
				customerDataViewDict[selectedDifficulty][i] = dataView;
			}
		}
	}

	// テキスト、スプライト類表示切り替え
	private void SetText()
	{
		// With nothing selected, the stamina and recommended-value labels are cleared, while the
		// name label and attribute icon keep their previous contents.
		if(selectedCustomerDataView == null)
		{
			UtilComponent.SetLabel(txtStamina, string.Empty);
			UtilComponent.SetLabel(txtRecommendValue, string.Empty);
			return;
		}

		// Below, stamina is shown with a leading minus and the recommended value with digit
		// grouping, e.g. 12345 becomes "12,345" under a culture that groups with commas.
		UtilComponent.SetLabel(txtCustomerName, selectedCustomerDataView.customer.mstCustomer.name);

		string spriteName = string.Format(DEFINE_APP.FILE.ATLAS.COMMON.ATTRIBUTE_ICON, (int)selectedCustomerDataView.customer.attributeId);
		UtilComponent.SetSpriteAtlasUV(sprCustomerAttributeIcon, spriteName);

		// 消費スタミナ
		UtilComponent.SetLabel(txtStamina, string.Format("スタミナ消費 : -{0}", selectedCustomerDataView.customer.needStamina));
		// 目安恋心力
		UtilComponent.SetLabel(txtRecommendValue, string.Format("{0:#,0}", selectedCustomerDataView.customer.recommendValue));
	}

	// コールバック関数 : 決定ボタンが押された
	private void OnConfirm()
	{
		// nullならまだ選択されていない状態
		if(selectedCustomerDataView == null)
		{
			return;
		}

		// スタミナ不足
		if(Cache.user.param.stamina < selectedCustomerDataView.customer.needStamina)
		{
			// The recovery-type modal opens with true, and this method returns without hiding this
			// modal or calling any callback.
			SelectRecoveryTypeModalDisplayOption displayOption = new SelectRecoveryTypeModalDisplayOption(true);
			AppMgrs.scene.ShowModal(displayOption);
			return;
		}

		// コールバック：変更
		AppMgrs.tutorial.ReturnMaskAll();
		// Masks are cleared before the hand-off; this method does not hide the modal itself.
		ReceptionEventCustomerSelectModalDisplayOption option = GetOption<ReceptionEventCustomerSelectModalDisplayOption>();
		
		// お客さんデータを渡して、モーダル開放
		if(option.callbackSelectedCustomer != null)
		{
			option.callbackSelectedCustomer(selectedCustomerDataView.customer);
		}
	}

	/// <summary>
	/// Disables the nearest LayoutGroup and ContentSizeFitter found on target or its ancestors;
	/// nothing in this method turns them back on.
	/// </summary>
	void SetDisableLayout(GameObject target)
	{
		// LayoutGroupに設定がされている場合、子供の座標指定がおかしくなるので一時非アクティブ
		var layout = target.GetComponentInParent<UnityEngine.UI.LayoutGroup>();
		if(layout != null)
			layout.enabled = false;
		// ContentSizeFitterも同様
		var sizeFitter = target.GetComponentInParent<UnityEngine.UI.ContentSizeFitter>();
		if(sizeFitter != null)
			sizeFitter.enabled = false;
	}
}
