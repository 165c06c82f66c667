/*
 * Opening title overlay for a story. StartAnimation stores a callback, fills the title and
 * subtitle from the story data and plays the title sound effect. AnimFadeOutOpening invokes the
 * stored callback, and AnimEndAll hides the object.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class StoryOpeningAnimation : ContentsBehaviour
{
	#region SerializeField

	[SerializeField]
	Animation animOpening;

	[SerializeField]
    Text txtTitle;

    [SerializeField]
    Text txtSubTitle;

    #endregion SerializeField

    #region Private

    Action cb;

	#endregion Private

    #region Public

    public void StartAnimation( IMstStoryData storyData, Action cb )
    {
        this.cb = cb;
	    UtilComponent.SetLabel( this.txtTitle, storyData.synopsisTitle );
        UtilComponent.SetLabel( this.txtSubTitle, storyData.storyName );
        PlaySe();
    }

    #endregion Public

    #region Anim

    void AnimFadeOutOpening()
    {
        // Nothing happens when StartAnimation was given no callback.
        if ( cb != null ) {
            cb();
        }
    }

    void AnimEndAll()
    {
        UtilComponent.SetActive( this.gameObject, false);
    }

    #endregion Anim


    public void PlaySe()
    {
        AppMgrs.audio.PlaySe("se_storytitle", null, Cache.CACHE_TYPE.PANEL);
    }
	
}
