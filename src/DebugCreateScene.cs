/*
 * Sends the app into its startup scene and remembers which page to open first. When isDebugPlay is
 * false, Awake copies the inspector's page id and parameter into static fields and loads
 * "SceneStartup". GetFirstPageDisplayOption later reads those statics to build the first page's
 * display option, or returns null when no page was chosen.
 */
using UnityEngine;
using System.Security.Cryptography;
using UnityEngine.UI;
using System;


public class DebugCreateScene : MonoBehaviour
{
	public enum TYPE
	{
		NONE,
		UGUI_H_DEFAULT,
		UGUI_H_SUB,
		UGUI_H_NONE,
		FREE_H_DEFAULT,
		FREE_H_SUB,
		FREE_H_NONE,
	}

	public TYPE changeType = TYPE.NONE;

	[SerializeField] private bool isDebugPlay = true;

	[SerializeField] private DEFINE_APP.PAGE_ID firstPageId = DEFINE_APP.PAGE_ID.NONE;
	[SerializeField] private string firstPageParam = null;

	public GameObject objHeader1 = null;
	public GameObject objHeader2 = null;
	public GameObject objFooter = null;
	public GameObject objBg = null;

	public bool isHeader1;
	public bool isHeader2;
	public bool isFooter;
	public bool isBg;

	/// <summary>
	/// Static so the values survive LoadScene, which unloads this scene and this component with it.
	/// </summary>
	private static DEFINE_APP.PAGE_ID firstPageIdSave;
	private static string firstPageParamSave = null;


	static private PageDisplayOption GetFirstPageDisplayOptionCustom()
	{
		return null;
	}

	private void Awake()
	{
		// With isDebugPlay true nothing is saved or loaded, so the statics keep whatever they
		// already held (NONE by default).
		if( ! isDebugPlay ) {
			SceneStartUp();
			return;
		}
		return;
	}

	private void SceneStartUp()
	{
		firstPageIdSave    = firstPageId;
		firstPageParamSave = firstPageParam;
		UnityEngine.SceneManagement.SceneManager.LoadScene( "SceneStartup" );
		return;
	}



	static public PageDisplayOption GetFirstPageDisplayOption()
	{
		// The custom hook returns null here, so the saved page id decides the result.
		PageDisplayOption p = GetFirstPageDisplayOptionCustom();

		if( p != null ) {
			return p;
		}

		if( firstPageIdSave.Equals( DEFINE_APP.PAGE_ID.NONE ) ) {

			return null;
		}

		p = AppDisplayOptions.GetPageDisplayOption( firstPageIdSave, firstPageParamSave );
		


		return p;
	}

}
