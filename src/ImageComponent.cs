/*
 * Loads an image by file name from a downloaded file, a CPK binary or an asset bundle, and shows
 * it on the first target set among a RawImage, a SpriteRenderer and a Renderer. LoadImage records
 * the request and shows the loader, and the access callbacks lead to SetTexture or LoadError. Both
 * of those clear isAccess and report the result through the stored callback. SetTexture frees the
 * previous texture unless isTexture2DCash is set, and can resize a RawImage by fit pattern or kept
 * aspect ratio. WaitForImageLoading keeps a group of these hidden until all have finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class ImageComponent : ContentsBehaviour
{
	public enum FIT_PATTERN
	{
		FREE,
		WIDTH,
		HEIGHT,
	}

	public enum KEEP_ASPECT
	{
		NONE,
		WIDTH,
		HEIGHT,
		BOTH,

	}

	public		RawImage			targetTexture;
	public		GameObject			objTarget;
	public		Renderer			objRenderer;
	public		SpriteRenderer		targetSpRenderer;
	public		GameObject			objLoader;

	public		bool				isFilterModePoint;
	public		bool				isFitSize;
	public		KEEP_ASPECT			keepAspect;
	public		FIT_PATTERN			fitPattern;
	public		bool				isTexture2DCash;

	public		float				aspectRatio = 1.0f;
	public		float				pixelsPerUnit = 1.0f;

	public		bool				isLoadingHide = true;

	/// <summary>
	/// Blur size
	/// </summary>
	public		float				blurSize = 2.0f;

	public		bool				isError
	{
		get;
		private set;
	}

	private		bool				destoryEmmidiate;

	private		bool				_isAccess;
	/// <summary>
	/// Setting this false also clears loadingFileName. Once the component is destroyed, the loader
	/// and target objects are no longer touched. With isLoadingHide, the target is hidden for as
	/// long as loading lasts.
	/// </summary>
	public		bool	isAccess
	{
		get {
			return _isAccess;
		}
		private set {
			_isAccess = value;
			if ( value == false )
			{
				loadingFileName = null;
			}

			if ( isDestroyed == true )
			{
				return;
			}

			if ( objLoader != null )
			{
				objLoader.SetActive( value );
			}

			if ( isLoadingHide == true )
			{
				UtilComponent.SetActive( gameObjectTarget , !value );
			}
		}
	}

	/// <summary>
	/// Checks RawImage, then Renderer, then SpriteRenderer, while SetTexture and DestoryTexture
	/// check SpriteRenderer before Renderer.
	/// </summary>
	public GameObject gameObjectTarget {
		get
		{
			if ( targetTexture != null )
			{
				return targetTexture.gameObject;
			}
			else if ( objRenderer != null )
			{
				return objRenderer.gameObject;
			}
			else if ( targetSpRenderer != null )
			{
				return targetSpRenderer.gameObject;
			}
			return null;
		}
	}

	private		bool				isDestroyed;
	public		string				loadingFileName
	{
		get;
		private set;
	}

	public		string				currentFileName
	{
		get;
		private set;
	}

	private		ImageAccess				imgAccess;
	private		Action< bool >				callback;

	private		float	defaultTextureWidth;
	private		float	defaultTextureHeight;

	public		Vector2	textureSize
	{
		get;
		private set;
	}

	/// <summary>
	/// Stays true until the first SetTexture, so whatever texture the target started with is never
	/// destroyed.
	/// </summary>
	private		bool	isFirstLoad = true;

	public override void Awake ()
	{
		base.Awake();
		isDestroyed = false;
		destoryEmmidiate = false;

		if ( targetTexture == null &&
		     targetSpRenderer == null &&
		     objRenderer == null &&
		     objTarget != null )
		{
			// With no target assigned, falls back to a Renderer found on objTarget.
			objRenderer = objTarget.GetComponent<Renderer>();
		}

	}

	protected void LoadImage ( string fileName , bool isCpk = false , Action<bool> callback = null )
	{
		//同じアイコンだったら処理しない
		if ( !string.IsNullOrEmpty( loadingFileName ) && loadingFileName.Equals( fileName ) )
		{
			// A request for the name already loading is dropped without calling this callback; the
			// earlier callback still gets the result.
			return;
		}
		//同じアイコンだったら処理しない
		if ( !string.IsNullOrEmpty( currentFileName ) && currentFileName.Equals( fileName ) )
		{
			// The name already shown is reported as success at once, without reloading.
			if ( callback != null )
			{
				callback( true );
			}
			return;
		}
		textureSize = Vector2.zero;

		this.callback = callback;
		isAccess = true;
		isError = false;
		loadingFileName = fileName;

		isError = false;

		if ( targetTexture != null )
		{
			// The RawImage's preset size is kept here for AspectFitImage, before any resizing.
			defaultTextureWidth = targetTexture.rectTransform.sizeDelta.x;
			defaultTextureHeight = targetTexture.rectTransform.sizeDelta.y;
		}

		if ( isCpk )
		{
			LoadImageCpk( fileName );
		}
		else
		{
			LoadImagePng( fileName );
		}
	}

	void LoadImagePng ( string fileName )
	{
		imgAccess = new ImageAccess( fileName , LoadSuccess , LoadError , isTexture2DCash );
		AppMgrs.access.AccessSet( imgAccess , DEFINE_APP.ACCESS.LOADER_TYPE.None );
	}

	void LoadImageCpk ( string fileName )
	{
		AppMgrs.fileCri.GetBinary( fileName , ( bytes )=>{
			LoadSuccess( bytes );
		} , () => {
			LoadError();
		}
		                         );
	}

	void LoadSuccess ( ImageAccess access , Texture2D texture )
	{
		destoryEmmidiate = false;
		SetTexture( texture );
	}

	void LoadSuccess ( byte[] bytes )
	{
		destoryEmmidiate = false;
		Texture2D texture = UtilFile.ConversionTexture( bytes );
		SetTexture( texture );
	}

	public void LoadImageAssetBundle ( string assetbndleName , string resourceName  )
	{
		AppMgrs.assetBundle.Load<Texture2D>( assetbndleName , resourceName , LoadSuccessAssetBundle );
	}

	void LoadSuccessAssetBundle ( Texture2D texture )
	{
		SetTexture( texture );
		// Set after SetTexture, so it takes effect when this bundle texture is itself replaced or
		// destroyed; at that point DestroyImmediate is allowed to destroy assets.
		destoryEmmidiate = true;
	}

	public void SetTexture ( Texture2D texture )
	{
		// Takes the name from loadingFileName, so a texture set directly without LoadImage
		// inherits whatever name is pending.
		currentFileName = loadingFileName;

		if ( !isTexture2DCash )
		{
			DestoryTexture();
		}

		if ( texture != null )
		{
			textureSize = new Vector2( texture.width , texture.height );
		}
		if ( targetTexture != null )
		{
			UtilComponent.SetRawImage( targetTexture , texture , true );
			if ( isFitSize )
			{
				// These locals hold the size before SetNativeSize and shadow the fields captured
				// in LoadImage.
				int defaultTextureWidth = ( int )targetTexture.rectTransform.sizeDelta.x;
				int defaultTextureHeight = ( int )targetTexture.rectTransform.sizeDelta.y;
				targetTexture.SetNativeSize();

				switch ( fitPattern )
				{
				case FIT_PATTERN.HEIGHT:
					// HEIGHT keeps the preset height: with height 200 and aspectRatio 1.5, the
					// size becomes 300 by 200. WIDTH with width 300 also gives 300 by 200, and
					// FREE keeps the native size.
					float width = defaultTextureHeight * aspectRatio;
					targetTexture.rectTransform.sizeDelta = new Vector2( width , defaultTextureHeight );
					break;
				case FIT_PATTERN.WIDTH:
					float height = defaultTextureWidth / aspectRatio;
					targetTexture.rectTransform.sizeDelta = new Vector2( defaultTextureWidth , height );
					break;
				}
			}
			if ( keepAspect != KEEP_ASPECT.NONE )
			{
				// The native size gives AspectFitImage the image's own proportions.
				targetTexture.SetNativeSize();
				AspectFitImage();
			}
		}
		else if ( targetSpRenderer != null )
		{
			// The sprite covers the whole texture, is centred, and uses pixelsPerUnit for its
			// world size.
			targetSpRenderer.sprite = Sprite.Create( texture , new Rect( 0 , 0 , texture.width , texture.height ) , new Vector2( 0.5f , 0.5f ) , pixelsPerUnit );
		}
		else if ( objRenderer != null )
		{
			objRenderer.material.mainTexture = texture;
		}

		isFirstLoad = false;
		isAccess = false;
		isError = false;

		if ( callback != null )
		{
			callback( !isError );
		}
	}

	void DestoryTexture ()
	{
		if ( isFirstLoad )
		{
			return;
		}
		if ( targetTexture != null )
		{
			if ( targetTexture.mainTexture != null )
			{
				// destoryEmmidiate is Unity's allowDestroyingAssets argument, true only after an
				// asset-bundle load. It is reset to false once this runs.
				DestroyImmediate( targetTexture.mainTexture , destoryEmmidiate );
			}
		}
		else if ( targetSpRenderer != null )
		{
			if ( targetSpRenderer.sprite != null )
			{
				Texture2D spriteTexture = targetSpRenderer.sprite.texture;
				// The sprite and its texture are separate objects, so both are destroyed.
				DestroyImmediate( targetSpRenderer.sprite , destoryEmmidiate );
				if ( spriteTexture != null )
				{
					DestroyImmediate( spriteTexture , destoryEmmidiate );
				}
			}
		}
		else if ( objRenderer != null )
		{
			if ( objRenderer.material.mainTexture != null )
			{
				DestroyImmediate( objRenderer.material.mainTexture , destoryEmmidiate );
			}
		}
		destoryEmmidiate = false;
	}

	void LoadError ( Access access )
	{
		LoadError();
	}

	/// <summary>
	/// The target keeps its previous texture; only the flags change, and the callback gets false.
	/// </summary>
	void LoadError ()
	{
		isAccess = false;
		isError = true;
		if ( callback != null )
		{
			callback( !isError );
		}
	}

	/// <summary>
	/// サイズにこの画像比率を合わせる
	/// </summary>
	void AspectFitImage ()
	{
		//固定の比率
		float widthBase = defaultTextureHeight / defaultTextureWidth;
		// Both values are height-over-width ratios: the first for the preset frame and, after
		// SetNativeSize, the second for the image.
		float imageWidthBase = targetTexture.rectTransform.sizeDelta.y / targetTexture.rectTransform.sizeDelta.x;

		switch ( keepAspect )
		{
		case KEEP_ASPECT.WIDTH:
			// WIDTH keeps the frame width and pins the top-left corner. A 400 by 300 frame with an
			// 800 by 400 image becomes 400 by 200.
			targetTexture.rectTransform.pivot = new Vector2 ( 0f, 1f );
			float height = defaultTextureWidth * ( targetTexture.rectTransform.sizeDelta.y / targetTexture.rectTransform.sizeDelta.x );
			targetTexture.rectTransform.sizeDelta = new Vector2( defaultTextureWidth , height );
			break;
		case KEEP_ASPECT.HEIGHT:
			targetTexture.rectTransform.pivot = new Vector2 ( 0f, 1f );
			float width = defaultTextureHeight * ( targetTexture.rectTransform.sizeDelta.x / targetTexture.rectTransform.sizeDelta.y );
			targetTexture.rectTransform.sizeDelta = new Vector2( width , defaultTextureHeight );
			break;
		case KEEP_ASPECT.BOTH:
			// BOTH fits the image inside the frame. In the same example, 0.75 exceeds 0.5, so the
			// width is kept. Equal ratios leave the native size, and the pivot is not changed.
			if ( widthBase > imageWidthBase )
			{
				float height2 = defaultTextureWidth * ( targetTexture.rectTransform.sizeDelta.y / targetTexture.rectTransform.sizeDelta.x );
				targetTexture.rectTransform.sizeDelta = new Vector2( defaultTextureWidth , height2 );
			}
			else if ( widthBase < imageWidthBase )
			{
				float width2 = defaultTextureHeight * ( targetTexture.rectTransform.sizeDelta.x / targetTexture.rectTransform.sizeDelta.y );
				targetTexture.rectTransform.sizeDelta = new Vector2( width2 , defaultTextureHeight );
			}
			break;
		}

	}

	public override void OnDestroy ()
	{
		// Marked first so that isAccess changes from here on skip the loader and target objects.
		isDestroyed = true;
		if ( imgAccess != null )
		{
			imgAccess.AccessCancel( true );
		}
		if ( !isTexture2DCash )
		{
			DestoryTexture();
		}
	}

	public static IEnumerator WaitForImageLoading ( ImageComponent[] imageComponents , GameObject[] loadingHideObj , GameObject objLoader )
	{
		foreach ( ImageComponent imageComponent in imageComponents )
		{
			if ( imageComponent != null )
			{
				// Turning off isLoadingHide keeps each target hidden when its own load finishes;
				// it is left off afterwards.
				imageComponent.isLoadingHide = false;
				UtilComponent.SetActive( imageComponent.gameObjectTarget , false );
			}
		}

		UtilComponent.SetActive( loadingHideObj , false );
		UtilComponent.SetActive( objLoader , true );

		foreach ( ImageComponent imageComponent in imageComponents )
		{
			if ( imageComponent != null )
			{
				// Waits on each component in turn, one frame at a time.
				while ( imageComponent.isAccess == true )
				{
					yield return null;
				}
				if ( imageComponent.isError == true )
				{
					// On the first error, the loader is hidden and everything stays hidden.
					UtilComponent.SetActive( objLoader , false );
					yield break;
				}
			}
		}

		//ロードが完了したから表示
		foreach ( ImageComponent imageComponent in imageComponents )
		{
			if ( imageComponent != null )
			{
				UtilComponent.SetActive( imageComponent.gameObjectTarget , true );
			}
		}
		UtilComponent.SetActive( loadingHideObj , true );
		UtilComponent.SetActive( objLoader , false );
	}
}
