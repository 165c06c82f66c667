/*
 * Loads named assets out of asset bundles. It queues an AssetBundleAccess on the access manager's
 * None slot and, on success, pulls the requested objects from the bundle. Unless isKeepCache is
 * set, the bundle's cache entry is removed as soon as the objects are extracted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class AssetBundleManager
{
	private static AssetBundleManager _instance;

	public static AssetBundleManager instance
	{
		get {
			if ( _instance == null )
			{
				_instance = new AssetBundleManager();
			}
			return _instance;
		}
	}

	public string GetAssetBundleFileName ( string assetBundleFileName )
	{
		// Bundle names are resolved under the directory registered for UNITY_ASSET resources.
		// UnLoadAssetBundle removes the cache entry by this combined path.
		return Path.Combine( DEFINE_APP.FILE.RESOURCE_DIRS[ DEFINE_APP.FILE.RESOURCE_TYPE.UNITY_ASSET ] , assetBundleFileName );
	}

	void LoadAssetBundle( string assetbundleFileName ,Action<AssetBundle> success = null , Action error = null , bool isKeepCache = false , Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL )
	{
		if ( AppDebug.IsLog( "Develop" , AppDebug.LogLevel.Log ) )
		{
			AppDebug.Log( "LoadAssetBundle:" + assetbundleFileName , "Develop" );
		}

		AssetBundleAccess access = new AssetBundleAccess ( assetbundleFileName , ( AssetBundleAccess _bundleAccess , AssetBundle _bundle ) => {
			if ( success != null )
			{
				success( _bundle );
			}
		} , ( Access _access ) => {
			if ( error != null )
			{
				error();
			}
		} , cacheType );

		// isKeepCache controls both memory caching of the bundle and, in Load, whether the bundle
		// is unloaded after use.
		access.isMemoryCache = isKeepCache;
		access.isReadFileBackground = false;
		AppMgrs.access.AccessSet( access , DEFINE_APP.ACCESS.LOADER_TYPE.None );
	}

	public void UnLoadAssetBundle ( string bundleName )
	{
		string path = GetAssetBundleFileName( bundleName );
		Cache.RemovePreLoadAssetBundle( path );
	}

	public void Load<T> ( string assetbundleFileName , string objectName , Action<T> success , Action error = null , bool isKeepCache = false , Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL ) where T : UnityEngine.Object
	{
		Load<T>( assetbundleFileName , new string[]{ objectName } , ( Dictionary<string,T> obj ) => {
			T ret = null;
			// The multi-name Load calls error instead of success when the name is missing. So ret
			// is null here only when the asset exists but is not a T.
			if ( obj.ContainsKey( objectName ) )
			{
				ret = obj[ objectName ];
			}
			success( ret );
		} , error , isKeepCache , cacheType );
	}

	public void Load<T> ( string assetBundleFileName , string[] loadFileNameList , Action<Dictionary<string , T>> success , Action error = null , bool isKeepCache = false , Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL )
		where T : UnityEngine.Object
	{
		LoadAssetBundle( assetBundleFileName , ( _bundle ) => {
			Dictionary<string , T> result = new Dictionary<string , T>();
			for ( int i = 0 ; i < loadFileNameList.Length ; i++ )
			{
				string path = loadFileNameList[ i ];
				if ( _bundle.Contains( path ) )
				{
					T res = _bundle.LoadAsset( path ) as T;
					// A failed cast still adds a null entry, which counts toward result.Count.
					result.Add( path , res );
				}
			}

			if ( !isKeepCache )
			{
				UnLoadAssetBundle( assetBundleFileName );
			}

			// With no matching names and no error callback, neither callback runs.
			if ( result.Count > 0 )
			{
				success( result );
			}
			else if ( error != null )
			{
				error();
			}
		} , error , isKeepCache , cacheType );
	}
}
