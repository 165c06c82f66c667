/*
 * Fades a character's SpriteRenderer or UI Image alpha in or out in 0.025 steps, each applied
 * after a 0.01-second coroutine delay. init picks the renderer and must run first, then
 * AlphaCharaAction starts a fade in the chosen direction. When a fade ends, it sets isEnd and
 * calls AlphaCharaAction again. That call either starts the opposite fade when the loop flag is
 * set or runs the stored end callback. The flags and the callback live in fields, so they carry
 * over between calls.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class StoryFadeAnimation : MonoBehaviour
{
    float alphaCount;
    SpriteRenderer charaSprite;

    Image charaImage;

    Action actionEndCall;
    bool isEnd;
    bool isLoop;
    bool isForward;

    enum Fade
    {
        IN=0,
        OUT=1
    }

    public void init( GameObject target )
    {

        // An Image wins when present; otherwise the SpriteRenderer is used, and the fades read
        // whichever field is non-null.
        if( target.GetComponent<Image>() != null ){
            charaImage = target.GetComponent<Image>();
        }else{
            charaSprite = target.GetComponent<SpriteRenderer>();
        }
    }

    /// <summary>
    /// キャラ暗転
    /// </summary>
    public void AlphaCharaAction(Action actionEndCall= null , bool isForward=true , bool isLoop=false)
    {

        // Only a true argument is stored, so a later false call leaves the field as it was; the
        // same holds for a null callback below.
        if( isLoop ){
            this.isLoop = isLoop;
        }

        if( actionEndCall != null ){
            this.actionEndCall = actionEndCall;
        }
        

        if(!isEnd){

            this.isForward = isForward;

            if(isForward){
                FadeIn();
            }else{
                FadeOut();
            }

        }else{
            
            // Reached when a finished fade re-enters here; the reverse fade is picked from the
            // stored direction, not from the argument.
            if( this.isLoop ){//並行でループさせない
                
                isEnd = false;
                if(this.isForward){
                    isLoop = false;
                    FadeOut();
                }else{
                    isLoop = false;
                    FadeIn();
                }

            }else{
                
                // Run through a zero-second coroutine wait rather than called directly.
                if( this.actionEndCall != null) costomInvoke( this.actionEndCall , 0 );
            }
        }
    }

    public void FadeIn()
    {

        alphaCount = charaSprite!=null ? charaSprite.color.a : charaImage.color.a;

        // Example: alpha 0 reaches 1 in about 40 steps, so the fade takes at least about 0.4
        // seconds.
        alphaCount = ( alphaCount  < 1 ) ? alphaCount += 0.025f : 1;

        // Tests the renderer's actual alpha rather than alphaCount, so the step that sets alpha to
        // 1 recurses once more before the finish branch runs.
        if ( ( charaSprite!=null ? charaSprite.color.a : charaImage.color.a ) < 1 )
        {
            costomInvoke (() => { 

                if(charaSprite!=null){
                    charaSprite.color = new Color(charaSprite.color.r, charaSprite.color.g, charaSprite.color.b, alphaCount);
                }else{
                    charaImage.color = new Color( charaImage.color.r, charaImage.color.g, charaImage.color.b, alphaCount);
                }

                FadeIn();

            } , 0.01f );

        }
        else
        {
            isEnd = true;

            AlphaCharaAction( null , true , false );
        }
    }
    
    public void FadeOut()
    {
        
        alphaCount = charaSprite!=null ? charaSprite.color.a : charaImage.color.a;
        
        alphaCount = ( alphaCount  > 0 ) ? alphaCount -= 0.025f : 0;//-1ずれているので注意

        if ( ( charaSprite!=null ? charaSprite.color.a : charaImage.color.a ) > 0 )
        {
            costomInvoke (() => { 
                
                if(charaSprite!=null){
                    charaSprite.color = new Color(charaSprite.color.r, charaSprite.color.g, charaSprite.color.b, alphaCount);
                }else{
                    charaImage.color = new Color( charaImage.color.r, charaImage.color.g, charaImage.color.b, alphaCount);    
                }

                FadeOut();

            } , 0.01f );
            
        }
        else
        {
            isEnd = true;

            AlphaCharaAction( null , true , false );
        }
    }

    #region "カスタムInvoke"

    /// <summary>
    /// Runs call after the given delay; the coroutine ends when this component is destroyed.
    /// </summary>
    void costomInvoke(Action call, float time)
    {
        StartCoroutine(DelayCall(call, time));
    }

    IEnumerator DelayCall(Action call, float time)
    {
        yield return new WaitForSeconds(time);
        call();
    }

    #endregion
}
