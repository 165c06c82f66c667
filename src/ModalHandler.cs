using System;
using System.Collections.Generic;

/// <summary>
/// モーダルを表示する前に事前処理を書きたい時に使う
/// サーバからのお知らせをモーダルで表示する場合は、このクラス内で前処理を
/// 組み立てて、NextModalを呼び出して全てのモーダルを表示する必要がある
/// </summary>
public class ModalHandler
{
	/// <summary>
	/// モーダルの出力順を管理するリスト
	/// </summary>
	public List<ModalDisplayOption> modalOptionList	= new List<ModalDisplayOption>();

	private Action			callback;

	/// <summary>
	/// コンストラクタ
	/// サーバからのお知らせを、モーダルとして表示したいときに使用する
	/// </summary>
	/// <param name="callback"></param>
	/// <param name="isSystemModal"></param>
	public ModalHandler(Action callback , bool isSystemModal=false)
	{
		// 変数の初期化
		this.modalOptionList = new List<ModalDisplayOption>();

		this.callback = callback;
	}

	/// <summary>
	/// サーバからのお知らせをモーダルで表示する
	/// 先にモーダルで表示する処理があるなら、この前にモーダルで表示する
	/// モーダルオプションを追加しておくこと
	/// </summary>
	/// <param name="notice"></param>
	/// <param name="tagList"></param>
	/// <param name="tagIsShowList"></param>
	public void AddServerNotice(AppData notice , List<string> tagList , bool tagIsShowList)
	{
		if ( null == notice )
		{
			return;
		}

		if ( notice.Count.Equals(0) )
		{
			return;
		}

		if ( notice.isMap )
		{
		}
	}

	/// <summary>
	/// モーダルを表示する
	/// ここまで呼び出されないとモーダルは表示しない
	/// </summary>
	public void NextModal()
	{
		// With nothing queued, the callback fires. Each call shows only one modal, so NextModal
		// must be called again to reach the next one.
		if ( null == modalOptionList || modalOptionList.Count.Equals(0) )
		{
			if ( null != callback )
			{
				callback();
			}
			return;
		}

		ModalDisplayOption modalDispOpt = modalOptionList[0];
		AppMgrs.scene.ShowModal(modalOptionList[0]);
		// The entry is removed after it is shown, so the list order is the display order.
		modalOptionList.Remove(modalDispOpt);
	}
}
