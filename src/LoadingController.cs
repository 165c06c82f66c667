/*
 * Loading overlay that several loader types can hold open at once, each optionally tied to an
 * AccessKeeper. Init registers a type and Hide removes it. After each change, ShowLoaderView picks
 * which overlay parts and data views to show from the highest registered type. The IAccessProgress
 * accessors sum counts and progress over all registered keepers, and the progress views read them
 * once bound on the first Init. The object deactivates itself when no type remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : PrefabBehaviour,IAccessProgress
{
	/// <summary>
	/// タッチ遮断用Panel
	/// </summary>
	[SerializeField]
	GameObject objCollider;

	/// <summary>
	/// 背景グレー
	/// </summary>
	[SerializeField]
	GameObject objGlay;

	/// <summary>
	/// ローディングアニメG
	/// </summary>
	[SerializeField]
	GameObject objLoaing;

	[SerializeField]
	GameObject[] loadingBg;

	/// <summary>
	/// ローディングの進捗バー
	/// </summary>
	[SerializeField]
	LoadingProgressView[] loadingProgressView;

	/// <summary>
	/// ローディング画面の豆知識View
	/// </summary>
	[SerializeField]
	LoadingTipsDataView loadingTipsDataView;
	[SerializeField]
	LoadingMangaDataView loadingMangaDataView;
	[SerializeField]
	LoadingCharaDataView loadingCharaDataView;

	/// <summary>
	/// loaderAccessKeeperVals is a snapshot array of this dictionary's values. It is rebuilt on
	/// every add, replace and remove, so the accessors, which progress views read every frame, loop
	/// over an array instead of enumerating the dictionary.
	/// </summary>
	Dictionary<DEFINE_APP.ACCESS.LOADER_TYPE, AccessKeeper> loaderAccessKeeper = new Dictionary<DEFINE_APP.ACCESS.LOADER_TYPE, AccessKeeper>();
	DEFINE_APP.ACCESS.LOADER_TYPE[] keys;
	AccessKeeper[] loaderAccessKeeperVals;

	bool isProgressViewInited;

	#region accessor
	public int totalCount
	{
		get
		{
			int result = 0;
			// Types registered without a keeper hold null and are skipped. Values are summed, not
			// averaged, across keepers, so two keepers at progress 0.5 each give 1.0.
			for (int i = 0; i < loaderAccessKeeperVals.Length; i++)
			{
				if (loaderAccessKeeperVals[i] == null) continue;
				result += loaderAccessKeeperVals[i].totalCount;
			}
			return result;
		}
	}
	public int finishCount
	{
		get
		{
			int result = 0;
			for (int i = 0; i < loaderAccessKeeperVals.Length; i++)
			{
				if (loaderAccessKeeperVals[i] == null) continue;
				result += loaderAccessKeeperVals[i].finishCount;
			}
			return result;
		}
	}
	public float progressCurrent
	{
		get
		{
			float result = 0;
			for (int i = 0; i < loaderAccessKeeperVals.Length; i++)
			{
				if (loaderAccessKeeperVals[i] == null) continue;
				result += loaderAccessKeeperVals[i].progressCurrent;
			}
			return result;
		}
	}
	public float progressTotal
	{
		get
		{
			float result = 0;
			for (int i = 0; i < loaderAccessKeeperVals.Length; i++)
			{
				if (loaderAccessKeeperVals[i] == null) continue;
				result += loaderAccessKeeperVals[i].progressTotal;
			}
			return result;
		}
	}
	#endregion

	void InitProgressView()
	{
		// Progress views are bound to this controller only on the first Init. Later calls skip the
		// loop.
		if (isProgressViewInited) return;
		isProgressViewInited = true;

		for(int i = 0; i < loadingProgressView.Length; i++)
		{
			if (loadingProgressView[i] != null)
			{
				loadingProgressView[i].Init(this);
			}
		}
	}

	public void Init(AccessKeeper accessKeeper)
	{
		Init(accessKeeper.loaderType, accessKeeper);
	}

	public void Init(DEFINE_APP.ACCESS.LOADER_TYPE loaderType, AccessKeeper accessKeeper = null)
	{
		InitProgressView();
		// A new type is added even with a null keeper. An already registered type is replaced only
		// when a non-null keeper is given, so calling Init(type) again without a keeper keeps the
		// existing one.
		if (loaderAccessKeeper.ContainsKey(loaderType) == false)
		{
			loaderAccessKeeper.Add(loaderType, accessKeeper);
			loaderAccessKeeperVals = loaderAccessKeeper.Values.ToList().ToArray();
		}
		else if (accessKeeper != null)
		{
			loaderAccessKeeper[loaderType] = accessKeeper;
			loaderAccessKeeperVals = loaderAccessKeeper.Values.ToList().ToArray();
		}
		ShowLoaderView();
	}

	public void Hide(DEFINE_APP.ACCESS.LOADER_TYPE loaderType)
	{
		if (loaderAccessKeeper.ContainsKey(loaderType))
		{
			loaderAccessKeeper.Remove(loaderType);
			loaderAccessKeeperVals = loaderAccessKeeper.Values.ToList().ToArray();
		}

		// Removing the last type deactivates the whole overlay. Otherwise the display is
		// recomputed from the types that remain.
		if (loaderAccessKeeper.Count.Equals(0))
		{
			UtilComponent.SetActive(gameObject, false);
		}
		else
		{
			ShowLoaderView();
		}
	}

	void ShowLoaderView()
	{
		// The registered type with the largest enum value alone decides what is shown. Lower types
		// stay registered and still count toward progress, but do not affect which parts appear.
		DEFINE_APP.ACCESS.LOADER_TYPE newType = DEFINE_APP.ACCESS.LOADER_TYPE.None;
		foreach (var kv in loaderAccessKeeper)
		{
			if (newType < kv.Key){ newType = kv.Key; }
		}

		// 表示物をタイプ別に登録
		bool _objCollider = (((int)DEFINE_APP.ACCESS.LOADER_TYPE.COLLIDER) & ((int)newType)) > 0;
		// Each part is shown when its flag bit is set in the winning type, e.g. a type containing
		// the GLAY bit shows the grey background.
		bool _objGlay = (((int)DEFINE_APP.ACCESS.LOADER_TYPE.GLAY) & ((int)newType))	  > 0;
		bool _objLoaing = (((int)DEFINE_APP.ACCESS.LOADER_TYPE.LOADING) & ((int)newType)) > 0;
		bool _objTips	= (((int)DEFINE_APP.ACCESS.LOADER_TYPE.TIPS) & ((int)newType))		  > 0;
		bool _objManga	= (((int)DEFINE_APP.ACCESS.LOADER_TYPE.MANGA) & ((int)newType)) > 0;
		bool _objChara	= (((int)DEFINE_APP.ACCESS.LOADER_TYPE.CHARA) & ((int)newType)) > 0;
		// The loading background images appear exactly when the grey layer does not.
		bool _objLoadingImage = !_objGlay;

		// 特殊な条件の場合はフラグを調整
		if (newType.Equals(DEFINE_APP.ACCESS.LOADER_TYPE.TIPS) || newType.Equals(DEFINE_APP.ACCESS.LOADER_TYPE.MANGA))
		{
			_objCollider = true;
			_objLoaing = true;
			_objGlay = true;
			_objLoadingImage = false;
		}
		if(newType.Equals(DEFINE_APP.ACCESS.LOADER_TYPE.CHARA))
		{
			_objCollider = true;
			_objLoaing = false;
			_objGlay = false;
			_objLoadingImage = true;
		}

		// 表示物を設定
		UtilComponent.SetActive(loadingBg, _objLoadingImage);
		UtilComponent.SetActive(objCollider, _objCollider);
		UtilComponent.SetActive(objGlay, _objGlay);
		UtilComponent.SetActive(objLoaing, _objLoaing);
		UtilComponent.SetActive(loadingTipsDataView, _objTips);
		UtilComponent.SetActive(loadingMangaDataView, _objManga);
		UtilComponent.SetActive(loadingCharaDataView, _objChara);

		// 初期化
		if (loadingTipsDataView != null)
		{
			// Each data view is told whether it is active, so a view that turns inactive clears
			// its list and labels.
			loadingTipsDataView.Init(_objTips);
		}
		if (loadingMangaDataView != null)
		{
			loadingMangaDataView.Init(_objManga);
		}
		if (loadingCharaDataView != null)
		{
			loadingCharaDataView.Init(_objChara);
		}

		// ローディング表示
		UtilComponent.SetActive(gameObject, true);
	}
}
