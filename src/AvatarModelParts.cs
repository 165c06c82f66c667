/*
 * Wraps one SpriteRenderer and SpriteAtlasUV pair as a single avatar part. It keeps the renderer
 * enabled only while a sprite is set and forwards the sorting layer and order. It also watches
 * layerOrder for changes, which lets AvatarModel re-sort the parts; these changes are reported
 * only in play mode, after AvatarModel.Prepare has linked the part.
 */
using UnityEngine;
using Lanbeno.Component;

[ExecuteInEditMode]
public class AvatarModelParts : ContentsBehaviour
{

	[SerializeField] private SpriteRenderer _spriteRenderer;
	
	[SerializeField] private SpriteAtlasUV _spriteAtlasUV;

	
	/// <summary>
	/// Sort key used by AvatarModel; it is truncated to int when parts are compared.
	/// </summary>
	public float layerOrder = 0.0f;

	/// <summary>
	/// Last seen layerOrder, compared in UpdateLayer to detect edits.
	/// </summary>
	float beforeLayerOrder = 0.0f;

	AvatarModel avatar;
	
	// ##### プロパティ #####

	SpriteRenderer spriteRenderer
	{
		get
		{
			// Looked up from the same GameObject on first use and then cached.
			if( _spriteRenderer == null )
			{
				_spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
			}
			
			return _spriteRenderer;
		}
		
		set
		{
			_spriteRenderer = value;
		}
	}
	
	SpriteAtlasUV spriteAtlasUV
	{
		get
		{
			if( _spriteAtlasUV == null )
			{
				_spriteAtlasUV = gameObject.GetComponent<SpriteAtlasUV>();
			}
			
			return _spriteAtlasUV;
		}
		
		set
		{
			_spriteAtlasUV = value;
		}
	}
	
	public Sprite sprite
	{
		get
		{
			return spriteRenderer.sprite;
		}
		set
		{
			spriteRenderer.sprite = value;
			// Assigning a sprite also enables or disables the renderer to match.
			SetEnabledSprite();
		}
	}
	
	public string sortingLayer
	{
		get
		{
			return spriteRenderer.sortingLayerName;
		}
		set
		{
			spriteRenderer.sortingLayerName = value;
		}
	}
	
	public int sortingOrder
	{
		get
		{
			return spriteRenderer.sortingOrder;
		}
		set
		{
			spriteRenderer.sortingOrder = value;
		}
	}

	public bool isValid
	{
		get
		{
			// A part counts only when both components exist; AvatarModel skips invalid parts
			// entirely.
			return spriteRenderer != null && spriteAtlasUV != null;
		}
	}
	
	// ##### MonoBehaviour Event #####
	
	public override void OnEnable()
	{
		SetEnabledSprite();
	}
	
	public override void OnDisable()
	{
		SetEnabledSprite();
	}
	
	public override void Awake()
	{
		// Sets the baseline so the starting value is not reported as a change.
		beforeLayerOrder = layerOrder;
	}
	
	public void SetEnabledSprite()
	{
		spriteRenderer.enabled = spriteRenderer.sprite != null;
	}
	
	public void Prepare( AvatarModel avatar )
	{
		this.avatar = avatar;
	}
	
	public void SetPartsSpriteFromAtlas( SpriteAtlas spriteAtlas, string spriteName )
	{
		if( spriteAtlas != null ){
			// If the atlas has no sprite with this name, the part is cleared; a null atlas leaves
			// the part unchanged.
			if( spriteAtlas.GetSprite( spriteName ) != null ){
				spriteAtlasUV.spriteAtlas = spriteAtlas;
				spriteAtlasUV.spriteName = spriteName;
				
				SetEnabledSprite();
			}else{
				Clear();
			}
		}
	}
	
	public void Clear()
	{
		spriteAtlasUV.spriteAtlas = null;
		spriteAtlasUV.spriteName = string.Empty;
		spriteRenderer.sprite = null;
		SetEnabledSprite();
	}
	
	public bool UpdateLayer()
	{
		bool isUpdated = false;
		// The baseline is updated even when the change is not reported, so edits made in edit mode
		// or before linking never trigger a re-sort.
		if( layerOrder != beforeLayerOrder ){
			if( Application.isPlaying && avatar != null ){
				isUpdated = true;
			}
			beforeLayerOrder = layerOrder;
		}
		return isUpdated;
	}
}
