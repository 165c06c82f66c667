/*
 * Copies another GameImageView's picture every frame onto one output: a UI Image if set, otherwise
 * a Renderer, otherwise a SpriteRenderer. Nothing is copied while the target reports isAccess, and
 * an output is only reassigned when its current texture or sprite differs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GameImageViewのテクスチャを常に映す
/// </summary>
public class TraceGameImageView : ContentsBehaviour
{

    public GameImageView traceTarget;

    public Image         texture;
    public Renderer      renderer;
    public SpriteRenderer spriteRenderer;


    //--------------------------------------.
    // Unity Event method
    //--------------------------------------.

    void Update()
    {
        TraceTexture();
    }


    //--------------------------------------.
    // Private method
    //--------------------------------------.

    void TraceTexture()
    {
        if( traceTarget == null ) {
            return;
        }
        // While isAccess is true the frame is skipped, so the last copied picture stays in place.
        if ( traceTarget.isAccess ) {
            return;
        }

        if( texture != null ) {
            var targetTexture = GetTargetTexture() ;
            if( texture.mainTexture != targetTexture ) {
                // The texture is cast with as, so a source that is not a Texture2D becomes null.
                UtilComponent.SetImage( texture, targetTexture as Texture2D );
            }
        } else if( renderer != null ) {
            var targetTexture = GetTargetTexture();
            if ( renderer.material.mainTexture != targetTexture ) {                
                renderer.material.mainTexture = targetTexture;
            }
        } else if( spriteRenderer != null && traceTarget.targetSpRenderer != null ) {
            // The sprite path needs the target's own SpriteRenderer and does not use
            // GetTargetTexture.
            var targetSprite = traceTarget.targetSpRenderer.sprite;
            if( spriteRenderer.sprite != targetSprite ) {
                spriteRenderer.sprite = targetSprite;
            }
        }
    }


    /// <summary>
    /// ターゲットのテクスチャを取得する
    /// </summary>
    Texture GetTargetTexture()
    {
        // Prefers the target's UI texture, then its renderer's material texture, else returns
        // null.
        if( traceTarget.targetTexture != null ) {
            return traceTarget.targetTexture.mainTexture;
        }else if( traceTarget.objRenderer != null ) {
            return traceTarget.objRenderer.material.mainTexture;
        }

        return null;
    }
}
