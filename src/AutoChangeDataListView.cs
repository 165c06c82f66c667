using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// データリストを一定時間ごとに切り替えて表示する
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class AutoChangeDataListView<T> : PrefabBehaviour
{
	/// <summary>表示データリスト</summary>
	protected IList<T>							dataList;
	/// <summary>何番目のデータであるか</summary>
	protected int								currentIdx;
	/// <summary>カウント用</summary>
	protected TimeMeasurement					timeMeasurement		= new TimeMeasurement();

	/// <summary>
	/// 自動的に表示が切り替わるまでの時間
	/// </summary>
	protected virtual float autoChangeTime
	{
		// This is the time in seconds between automatic switches. Subclasses override it.
		get { return 4f; }
	}

	/// <summary>
	/// 現在の表示データ
	/// </summary>
	protected T currentData
	{
		get
		{
			// データリストが空なら表示データなし
			if ( null == dataList || 0 == dataList.Count )
			{
				return default(T);
			}

			// 番号がマイナスならリストの最後
			if ( 0 > currentIdx )
			{
				// The index wraps here on read, not when it changes: with 6 items, -1 becomes 5
				// and 6 becomes 0.
				currentIdx = dataList.Count - 1;
			}
			// 番号がリストの数以上なら0
			if ( currentIdx >= dataList.Count )
			{
				currentIdx = 0;
			}

			return dataList[currentIdx];
		}
	}

	/// <summary>
	/// フレーム更新
	/// </summary>
	private void Update()
	{
		// OnNext resets the timer only when not busy, so while isProcess is true the switch is
		// retried every frame.
		if ( autoChangeTime < timeMeasurement.CheckTime(this.GetType().FullName) )
		{
			OnNext();
		}
	}

	/// <summary>
	/// カウントのリセット
	/// </summary>
	protected void TimeReset()
	{
		timeMeasurement.Reset(this.GetType().FullName);
	}

	/// <summary>
	/// 前のデータへ切り替え
	/// </summary>
	protected virtual void OnPrev()
	{
		if ( isProcess )
		{
			return;
		}

		// The index may go out of range here; currentData wraps it.
		currentIdx--;

		SetView();

		TimeReset();
	}

	/// <summary>
	/// 次のデータへ切り替え
	/// </summary>
	protected virtual void OnNext()
	{
		if ( isProcess )
		{
			return;
		}

		currentIdx++;

		SetView();

		TimeReset();
	}

	/// <summary>
	/// 表示設定処理
	/// </summary>
	protected virtual void SetView()
	{
	}
}
