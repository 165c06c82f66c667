/*
 * A play button for one motion. Prepare stores the name and callback, shows the name on the label
 * and wires the click to OnPlay, which hands the name back.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class AvatarAnimationPlayButtom : ContentsBehaviour {

    [SerializeField] Text animationNameText;
    [SerializeField] ButtonComponent btnSelect;

    // 再生指定された際のコールバック.
    Action<string> onPlay;

    // 再生アニメーション.
    public string animationName { get; private set; }
    
    public void Prepare( string animationName, Action<string> onPlay ) {

        this.animationName = animationName;
        this.onPlay = onPlay;

        btnSelect.BtnInit(OnPlay, ButtonComponent.Trigger.OnClick );

        UtilComponent.SetLabel( animationNameText , this.animationName );
    }

    /// <summary>
    /// アニメを再生する.
    /// </summary>
    public void OnPlay() {
        // Does nothing when Prepare was given no callback.
        if ( onPlay != null ) onPlay( animationName );
    }
}
