/*
 * Shows a sprite chosen by name from a SpriteAtlas on whichever Image and SpriteRenderer sit on
 * the same object. The atlas is looked up by atlasPathName the first time it is read, if none is
 * assigned. Assigning an atlas selects its first sprite, and every assignment to spriteName
 * applies the sprite at once. Thin helpers change the Image's colour, fill amount and size, and
 * OnDestroy calls Decrement on the atlas.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanbeno.Component;

/// <summary>
/// UnityによるSpriteとの差し替えを行うコンポーネント.
/// </summary>
public class SpriteAtlasUV : MonoBehaviour {
    [HideInInspector]
    public SpriteAtlas _spriteAtlas;
    [HideInInspector]
    public string _spriteName;

    /// <summary>
    /// 参照スプライトアトラスのパス名.
    /// </summary>
    [HideInInspector]
    public string atlasPathName = string.Empty;

    private Image _image;
    private SpriteRenderer _spriteRenderer;
    private Sprite _sprite;

    #region accessor

    public SpriteAtlas spriteAtlas {
        get {
            // The path lookup runs only while the field is empty. Assigning an atlas directly
            // skips it.
            if (_spriteAtlas == null) {
                _spriteAtlas = SpriteAtlas.GetSpriteAtlas(atlasPathName);
            }
            return _spriteAtlas;
        }
        set {
            // Assigning the same atlas again keeps the current sprite name.
            if (_spriteAtlas == value) {
                return;
            }
            _spriteAtlas = value;
            // A new atlas shows its first sprite. A null or empty atlas sets the name to null,
            // which clears the displayed sprite through the spriteName setter.
            if (value != null && 0 < value.sprites.Length) {
                spriteName = value.sprites [0].name;
            } else {
                spriteName = null;
            }
        }
    }

    public string spriteName {
        get {
            return _spriteName;
        }
        set {
            // Every assignment shows the sprite again, even when the name is unchanged.
            _spriteName = value;
            SetSprite();
        }
    }

    public Image image {
        get {
            if (_image == null) {
                _image = GetComponent<Image>();
            }
            return _image;
        }
    }

    public SpriteRenderer spriteRenderer {
        get {
            if (_spriteRenderer == null) {
                _spriteRenderer = GetComponent<SpriteRenderer>();
            }
            return _spriteRenderer;
        }
    }

    private Sprite sprite {
        get {
            return _sprite;
        }
        set {
            // Both targets are updated when both exist, and a missing one is skipped.
            if (image != null) {
                image.sprite = value;
            }
            if (spriteRenderer != null) {
                spriteRenderer.sprite = value;
            }
            _sprite = value;
        }
    }

    #endregion accessor

    private void Awake() {
        // Applies the serialized atlas and name as soon as the object loads.
        SetSprite();
    }

    public void SetSprite() {
        Sprite sprite = null;
        if (spriteAtlas != null) {
            sprite = spriteAtlas.GetSprite(spriteName);
        }
        // If there is no atlas, both targets are cleared to null.
        this.sprite = sprite;
    }

    /// <summary>
    /// Only looks up the sprite and leaves what is displayed unchanged.
    /// </summary>
    public Sprite GetSprite(string spName) {
        Sprite sprite = null;
        if (spriteAtlas != null) {
            sprite = spriteAtlas.GetSprite(spName);
        }
        return sprite;
    }

    /// <summary>
    /// UI.Imageのcolor更新.
    /// </summary>
    public void SetImageColor(Color color) {
        UtilComponent.SetImageColor(image, color);
    }

    /// <summary>
    /// UI.Imageのfillamount更新.
    /// </summary>
    public void SetImageFillAmount(float fillAmount) {
        UtilComponent.SetImageFillAmount(image, fillAmount);
    }

    public Vector2 GetImageSize() {
        // Vector2.one is returned when the object has no Image.
        Vector2 size = Vector2.one;
        if (image != null) {
            size = image.rectTransform.sizeDelta;
        }
        return size;
    }

    public void SetImageSize(Vector2 size) {
        if (image != null) {
            image.rectTransform.sizeDelta = size;
        }
    }

    /// <summary>
    /// UI.Imageのサイズをリセット.
    /// </summary>
    public void SetNativeSize() {
        if (image != null) {
            image.SetNativeSize();
        }
    }

    #region アトラス参照カウント

    private void OnDestroy() {
        // Reading the property here can load the atlas by path if the field is empty, and that
        // atlas is then decremented.
        if (spriteAtlas != null) {
            spriteAtlas.Decrement();
        }
    }

    #endregion アトラス参照カウント
}
