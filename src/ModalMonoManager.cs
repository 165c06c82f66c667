/*
 * Keeps the ordered list of open modal controllers. Showing loads a modal under the parent
 * transform chosen by its type, appends it, refreshes the normal and system backdrop layers, then
 * runs the prepare, instantiate and appear coroutines one after another. Hiding removes a
 * controller only when its destroy callback fires, then refreshes the layers and runs the caller's
 * callback. The newest modal is the last node, which back handling and hide-all act on. Common
 * one- and two-button dialogs are built here too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// モーダルダイアログを管理する
/// </summary>
public class ModalMonoManager : ContentsBehaviour
{
	[SerializeField] public Transform		trModal;
	[SerializeField] public Transform		trSysModal;
	[SerializeField] public Transform		trMenuModal;
	[SerializeField] private GameObject		wrapNormalModal;
	[SerializeField] private GameObject		wrapSystemModal;
	private Action							cb;

	/// <summary>表示中のモーダル</summary>
	private LinkedList<ModalController>		_currentModalCtrl;
	/// <summary>表示中のモーダル</summary>
	public LinkedList<ModalController>		currentModalCtrl
	{
		// Created on first access so callers never see a null list.
		get
		{
			if ( null == _currentModalCtrl )
			{
				_currentModalCtrl = new LinkedList<ModalController>();
			}
			return _currentModalCtrl;
		}
	}

	/// <summary>
	/// モーダルの表示
	/// </summary>
	/// <param name="modalDispOpt">モーダル表示オプション</param>
	public IEnumerator ShowModal(ModalDisplayOption modalDispOpt)
	{
		if ( null == modalDispOpt )
		{
			yield break;
		}

		Transform parent	= null;
		// A type outside these three cases leaves parent null.
		switch( modalDispOpt.modalType )
		{
		case ModalDisplayOption.MODAL_TYPE.NORMAL:
			parent = this.trModal;
			break;
		case ModalDisplayOption.MODAL_TYPE.SYSTEM:
			parent = this.trSysModal;
			break;
		case ModalDisplayOption.MODAL_TYPE.MENU:
			parent = this.trMenuModal;
			break;
		}
		ModalController modalCtrl = ModalController.Load<ModalController>(modalDispOpt , parent);

		// On a failed load nothing is added to the list and no setup runs.
		if ( null == modalCtrl )
		{
			AppDebug.Log("error" , "Todo");
			yield break;
		}

		// リストへ追加
		currentModalCtrl.AddLast(modalCtrl);

		// モーダルレイヤーの表示切り替え
		CheckModalWrap();

		CurrentModalDispForeground(modalCtrl);

		// One checker is shared by all three stages; each loop polls isDoing every frame, so the
		// next stage starts only after the previous coroutine reports it is done.
		CoroutineChecker coroutineChecker = new CoroutineChecker();

		// 初期化
		StartCoroutine(PrepPrefab(modalCtrl , coroutineChecker));
		while( coroutineChecker.isDoing )
		{
			yield return null;
		}

		// インスタンス作成
		StartCoroutine(InstantiatePrefab(modalCtrl , coroutineChecker));
		while( coroutineChecker.isDoing )
		{
			yield return null;
		}

		// 表示
		StartCoroutine(AppearPrefab(modalCtrl , coroutineChecker));
		while( coroutineChecker.isDoing )
		{
			yield return null;
		}
	}

	/// <summary>
	/// モーダルの非表示
	/// </summary>
	/// <param name="modalCtrl"></param>
	public void HideModal(ModalController modalCtrl , Action cb)
	{
		if ( null == modalCtrl )
		{
			if ( null != cb )
			{
				cb();
			}
			return;
		}
		// Removal, the layer refresh and cb all run inside the destroy callback; a controller
		// already gone from the list returns early there, and cb is not called.
		modalCtrl.ViewWillDestroy((PrefabBehaviour prefabBehaviour) =>
			{
				// リストに存在しないコントローラなら無視
				if ( ! currentModalCtrl.Contains(modalCtrl) )
				{
					return;
				}

				// リストから除外
				currentModalCtrl.Remove(modalCtrl);

				// モーダルレイヤーの表示切り替え
				CheckModalWrap();

				if ( null != cb )
				{
					cb();
				}
			}
		);
	}

	/// <summary>
	/// モーダルレイヤーの表示切り替え
	/// </summary>
	private void CheckModalWrap()
	{
		bool isNormalModalEnable	= false;
		bool isSystemModalEnable	= false;

		// MENU modals turn on neither layer; each layer is active only while at least one open
		// modal has its type.
		if ( null != currentModalCtrl && 0 < currentModalCtrl.Count )
		{
			foreach( ModalController ctrl in currentModalCtrl )
			{
				switch( ctrl.modalDispOpt.modalType )
				{
				case ModalDisplayOption.MODAL_TYPE.NORMAL:
					isNormalModalEnable = true;
					break;
				case ModalDisplayOption.MODAL_TYPE.SYSTEM:
					isSystemModalEnable = true;
					break;
				}
			}
		}

		UtilComponent.SetActive(wrapNormalModal	, isNormalModalEnable);
		UtilComponent.SetActive(wrapSystemModal	, isSystemModalEnable);
	}

	/// <summary>
	/// モーダルの全非表示
	/// </summary>
	/// <param name="cb"></param>
	public void HideModalAll(Action cb=null)
	{
		// 全部隠したら終了
		if ( 0 >= currentModalCtrl.Count )
		{
			if ( null != cb )
			{
				cb();
			}
			return;
		}

		// Closes the newest modal and recurses from its callback, so with three open modals cb
		// runs once, after the third close.
		HideModal(currentModalCtrl.Last.Value , () =>
			{
				// 再帰
				HideModalAll(cb);
			}
		);
	}

	/// <summary>
	/// モーダルの戻る
	/// </summary>
	public bool BackModal()
	{
		// Returns false when no modal is open so the caller can handle back itself; otherwise the
		// newest modal's OnBack runs.
		if ( 0 >= currentModalCtrl.Count )
		{
			return false;
		}

		ModalController ctrl = AppMgrs.modal.currentModalCtrl.Last.Value;
		ctrl.OnBack();
		return true;
	}

	/// <summary>
	/// 現在表示しているモーダルがダイアログタイプの場合、レイヤー一番手前にする
	/// </summary>
	/// <param name="currentModalCtrl"></param>
	private void CurrentModalDispForeground(ModalController currentModalCtrl)
	{
	}

	/// <summary>
	/// ボタン１つのモーダルを表示
	/// </summary>
	/// <param name="title"></param>
	/// <param name="message"></param>
	/// <param name="callback"></param>
	public void ShowOneBtnModal(string title , string message , Action callback=null , ModalDisplayOption.MODAL_TYPE modalType=ModalDisplayOption.MODAL_TYPE.NORMAL)
	{
		ModalDisplayOption modalOpt = new ModalDisplayOption("Prefabs/Modal/Common/OneBtnModal" , modalType);
		modalOpt.option["title"] = title;
		modalOpt.option["message"] = message;
		// The close button is registered as CANCEL, so the back key reaches it through
		// CallCancelAction; with auto-hide on, the modal is hidden first and this lambda runs
		// afterwards.
		modalOpt.action[BTN_TYPE.CANCEL] = new ModalBtnOption("閉じる" , DEFINE_APP.SE_ID.CANCEL
			, (ModalDisplayOption modalDispOpt) =>
			{
				if ( null != callback )
				{
					callback();
				}
				modalOpt.HideModal();
			}
			, true
		);
		AppMgrs.scene.ShowModal(modalOpt);
	}

	/// <summary>
	/// ボタン２つのモーダルを表示
	/// </summary>
	/// <param name="title"></param>
	/// <param name="message"></param>
	/// <param name="doneCallback"></param>
	/// <param name="cancelCallback"></param>
	public void ShowTwoBtnModal(string title , string message , Action doneCallback , Action cancelCallback=null)
	{
		ModalDisplayOption modalOpt = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
		modalOpt.option["title"] = title;
		modalOpt.option["message"] = message;
		modalOpt.action[BTN_TYPE.DONE] = new ModalBtnOption("決定" , DEFINE_APP.SE_ID.DONE
			, (ModalDisplayOption modalDispOpt) =>
			{
				// doneCallback is invoked without a null check, so callers must always pass one.
				doneCallback();
				modalOpt.HideModal();
			}
			, true
		);
		modalOpt.action[BTN_TYPE.CANCEL] = new ModalBtnOption("閉じる" , DEFINE_APP.SE_ID.CANCEL
			, (ModalDisplayOption modalDispOpt) =>
			{
				if ( null != cancelCallback )
				{
					cancelCallback();
				}
				modalOpt.HideModal();
			}
			, true
		);
		AppMgrs.scene.ShowModal(modalOpt);
	}
}
