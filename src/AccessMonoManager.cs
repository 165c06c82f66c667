/*
 * Runs network and file requests through one AccessComponent slot per LOADER_TYPE value, all
 * created on this GameObject in Awake. Callers queue work on a chosen slot with AccessSet or
 * AccessKeeperSet, and each frame Update lets the slots process in array order, enabling a slot
 * only while no earlier slot is busy. A shared loading view is shown and hidden through AddLoader
 * and RemoveLoader, except for the BackGound and None types. Awake must have run before any other
 * member is used.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AccessMonoManager :ContentsBehaviour
{

	public Transform			parentLoader;

	[SerializeField]
	Transform					wrapLoader;

	public ResourceDownLoad		tmpResourceDownload;

	public Dictionary<DEFINE_APP.ACCESS.LOADER_TYPE , AccessComponent> accessComponents = new Dictionary<DEFINE_APP.ACCESS.LOADER_TYPE , AccessComponent>();
	AccessComponent[] accessComponentArray;

	LoadingController loadingCtrl;

	/// <summary>
	/// True while any slot other than BackGound or None is processing; those two types never count
	/// as busy here.
	/// </summary>
	public override bool isProcess {
		get {
			for ( int i = 0; i < accessComponentArray.Length; i++ )
			{
				AccessComponent a = accessComponentArray[i];
				if ( a.isProcess )
				{
					switch( a.loaderType )
					{
					case DEFINE_APP.ACCESS.LOADER_TYPE.BackGound:
					case DEFINE_APP.ACCESS.LOADER_TYPE.None:
						break;
					default:
						return true;
					}
				}
			}
			return false;
		}
	}

	public override void Awake()
	{
		// Enum.GetValues returns the values sorted by their underlying number, so index i in
		// accessComponentArray follows that order even though the loop runs backwards.
		Array a = Enum.GetValues( typeof( DEFINE_APP.ACCESS.LOADER_TYPE ) );
		accessComponentArray = new AccessComponent[ a.Length ];

		for ( int i = a.Length - 1; i >= 0; i-- )
		{
			DEFINE_APP.ACCESS.LOADER_TYPE type = ( DEFINE_APP.ACCESS.LOADER_TYPE )a.GetValue( i );
			AccessComponent port = gameObject.AddComponent<AccessComponent>();
			port.Init( this , type , parentLoader );
			// Every enum value gets a key here, so the indexer lookups in the public methods find
			// a slot for any LOADER_TYPE.
			accessComponents.Add( type , port );
			accessComponentArray[ i ] = port;
		}
		base.Awake();
	}

	void Update()
	{
		AccessHandler();
	}

	/// <summary>
	/// 通信のためのスロットを設定
	/// </summary>
	public void AccessKeeperSet ( ResourceDownLoad dl , DEFINE_APP.ACCESS.LOADER_TYPE loaderType = DEFINE_APP.ACCESS.LOADER_TYPE.Normal ,bool isForce = false )
	{
		accessComponents[ loaderType ].AccessKeeperSet( dl , isForce );
	}

	public void CancelAll()
	{
		foreach ( KeyValuePair<DEFINE_APP.ACCESS.LOADER_TYPE , AccessComponent> item in accessComponents )
		{
			item.Value.CancelAll();
		}
	}

	public void Cancel ( DEFINE_APP.ACCESS.LOADER_TYPE loaderType )
	{
		accessComponents[ loaderType ].Cancel();
	}

	public void AccessSet ( Access access , DEFINE_APP.ACCESS.LOADER_TYPE  loaderType = DEFINE_APP.ACCESS.LOADER_TYPE.Normal )
	{
		accessComponents[ loaderType ].AccessSet( access );
	}

	public void ShowLoader ( DEFINE_APP.ACCESS.LOADER_TYPE loaderType  )
	{
		accessComponents[ loaderType ].ShowLoader();
	}

	public void HideLoader ( DEFINE_APP.ACCESS.LOADER_TYPE loaderType )
	{
		accessComponents[ loaderType ].HideLoader();
	}

	/// <summary>
	/// かかっているアクセスの処理
	/// </summary>
	void AccessHandler ()
	{
		bool isOk = true;
		for ( int i = 0; i < accessComponentArray.Length; i++ )
		{
			//順番に見て行って、優先度の高いスロットが動作していなければ次のスロットを見るというのを繰り返す
			AccessComponent accessLoader = accessComponentArray[ i ];
			// A slot is enabled only if no earlier slot reported processing. For example, if slot
			// 0 is busy, every later slot still runs AccessHandler this frame, but with isEnabled
			// false.
			accessLoader.isEnabled = isOk;
			accessLoader.AccessHandler();
			if ( accessLoader.isProcess == true )
			{
				isOk = false;
			}
		}
	}

	public void LocalAccess ( WWW www , Action cb = null )
	{
		StartCoroutine(  LocalAccessIE( www , cb ) );
	}

	/// <summary>
	/// Waits for the WWW request to finish and then calls cb, without telling it whether the
	/// request succeeded.
	/// </summary>
	IEnumerator LocalAccessIE ( WWW www , Action cb = null )
	{
		yield return www;
		if ( cb != null )
		{
			cb();
		}
	}

	public void AddLoader ( DEFINE_APP.ACCESS.LOADER_TYPE loaderType , AccessKeeper accessKeeper )
	{
		switch ( loaderType )
		{
		case DEFINE_APP.ACCESS.LOADER_TYPE.BackGound:
		case DEFINE_APP.ACCESS.LOADER_TYPE.None:
			return;
		}


		// The wrapper is shown first. The LoadingView prefab is loaded under parentLoader only on
		// the first call and is reused afterwards.
		UtilComponent.SetActive( wrapLoader , true );
		if ( loadingCtrl != null )
		{
			loadingCtrl.Init( loaderType , accessKeeper );
		}
		else
		{
			loadingCtrl = PrefabBehaviour.Load<LoadingController>( "Prefabs/Loader/LoadingView" , parentLoader );
			loadingCtrl.Init( loaderType , accessKeeper );
		}
	}

	public void RemoveLoader ( DEFINE_APP.ACCESS.LOADER_TYPE loaderType )
	{
		if ( loadingCtrl == null )
		{
			return;
		}
		loadingCtrl.Hide( loaderType );

		// The wrapper stays active only if the loading view is still active after Hide.
		UtilComponent.SetActive( wrapLoader , loadingCtrl.gameObject.activeSelf );
	}
}
