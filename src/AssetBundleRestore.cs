/*
 * Holds fonts beside the asset bundles and looks them up by name. Init must run before GetFont,
 * which returns null for unknown names.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetBundleRestore : ScriptableObject
{
	//AssetBundle化できないフォントがあるので、一緒にまとめておく
	public		Font[]	restoreFontArray;

	Dictionary<string , int>	fontDictionary;

	public void Init ()
	{
		fontDictionary = new Dictionary<string, int>();
		if ( restoreFontArray == null )
		{
			return;
		}
		for ( int i = 0 ; i < restoreFontArray.Length ; i++ )
		{
			string name = restoreFontArray[ i ].name;
			// Two fonts with the same name make Add throw.
			fontDictionary.Add( name , i );
		}
	}

	public Font GetFont ( string fontName )
	{
		if ( fontDictionary.ContainsKey( fontName ) )
		{
			return restoreFontArray[ fontDictionary[ fontName ] ];
		}

		return null;
	}
}
