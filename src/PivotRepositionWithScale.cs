/*
 * Shifts the object's local y each frame so that, while its vertical scale differs from 1, the
 * sprite stays anchored by its bottom edge. Begin enables the component and records the current
 * local position as the baseline. Update adds the computed offset to that baseline, and End
 * disables the component and restores the baseline. ExecuteInEditMode makes Update run in the
 * editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PivotRepositionWithScale : ContentsBehaviour
{
    public enum PIVOT
    {
        BOTTOM = 1,
    }

    public PIVOT pivot { get; private set; }
    private Vector3 baseMovePosition;

    /// <summary>
    /// SpriteRenderer.
    /// </summary>
	private SpriteRenderer _spriteRenderer;

	/// <summary>
	/// Uses the renderer on this object if there is one, otherwise searches the children
	/// depth-first. When none is found, the search runs again on every access.
	/// </summary>
	public SpriteRenderer spriteRenderer {
		get {
			if( this._spriteRenderer == null ){
				this._spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
			}
			if( this._spriteRenderer == null ){
				//次点、子供のSpriteRendererを探す。
				SearchSpriteRenderer(transform);
			}
			return this._spriteRenderer;
		}
	}

    /// <summary>
    /// Width.
    /// </summary>
    /// <value>The width.</value>
	public float width {
		get {
			if (this.spriteRenderer != null) {
				return(this.spriteRenderer.sprite.bounds.size.x);
			}
			return(0.0f);
		}
	}

    /// <summary>
    /// Height.
    /// </summary>
    /// <value>The height.</value>
	public float height {
		get {
			if (this.spriteRenderer != null) {
				return(this.spriteRenderer.sprite.bounds.size.y);
			}
			return(0.0f);
		}
	}

    public void Begin(PIVOT pivot) {
        // Begin only acts while the component is disabled, so a second call does not overwrite the
        // recorded baseline. Clearing the cache forces a fresh renderer lookup.
        if (!enabled) {
            this.pivot = pivot;
            this._spriteRenderer = null;
            enabled = true;

            this.baseMovePosition = transform.localPosition;
        }
    }

    public void End() {
        if (enabled) {
            this._spriteRenderer = null;
            enabled = false;

            transform.localPosition = this.baseMovePosition;
        }
    }

    void Update()
	{
		//spriteRendererが取れなかったらやめる。
		if (this.spriteRenderer == null) return;
		
		Reposition();
	}

    private void Reposition()
	{
        //自分のローカルスケールを取得
        var scale = this.transform.localScale;
        Vector2 isplayPos = Vector2.zero;
        switch (this.pivot) {
        case PIVOT.BOTTOM:
            if (scale.y != 1f) {
                // Example: height 2, scale.y 0.5 and a pivot at half the rect height give -((2 -
                // 1) × 0.5) = -0.5. This moves the object down by the amount the bottom edge rose.
                isplayPos.y = -( (this.height - (this.height * scale.y) ) * (this.spriteRenderer.sprite.pivot.y / this.spriteRenderer.sprite.rect.height) );
            }
            break;
        }

        //----------------------------------------------------
        // 移動
        //----------------------------------------------------
        var _localPostion = transform.localPosition;
        // Only y is changed; x and z keep their current values. When scale.y is 1 the offset is 0,
        // and y returns to the baseline.
        _localPostion.y = this.baseMovePosition.y + isplayPos.y;
        transform.localPosition = _localPostion;
	}

    ///-----------------------------------------------------------
    /// spriteRendererが取れない場合に使います
    ///-----------------------------------------------------------
    private void SearchSpriteRenderer(Transform parent)
	{
		if (parent == null)
			return;

		foreach (Transform child in parent) {
			// activeSelf is checked on each child itself, so the recursion can still find a
			// renderer under an inactive parent.
			if (this._spriteRenderer == null && child.gameObject.activeSelf) {
				this._spriteRenderer = child.gameObject.GetComponent<SpriteRenderer>();
			}
			if (this._spriteRenderer != null)
				break;

            SearchSpriteRenderer(child);
		}
	}
}
