	/*
	 * Holds room textures, sprite atlases, sprite data and animation clips, and looks each up by
	 * name. Every lookup is a linear scan that returns the first match, or null when the array is
	 * unset or nothing matches. SpriteData can also build collision outlines for its sprite when
	 * it is constructed, by letting a temporary PolygonCollider2D trace the sprite and copying its
	 * paths.
	 */
	using UnityEngine;
	using System;
using Lanbeno.Component;

	/// <summary>
	/// ルーム内で使用するテクスチャなどアセットの管理クラス.
	/// </summary>
	public class RoomAssets : ScriptableObject
	{
		//!< Texture
		[Header( "### Texture" )]
		public Texture2D[]	textureArray;

		//!< スプライトアトラス
		[Header( "### Sprite Atlas" )]
		public SpriteAtlas[] spriteAtlasArray;

		//!< スプライト
		[Header( "### Sprite" )]
		public SpriteData[]	spriteDataArray;

		//!< アニメーションクリップ
		[Header( "### Animation Clip" )]
		public AnimationClip[] animationClipArray;

		public Texture2D GetTexture( string name )
		{
			if ( textureArray == null )
			{
				return null;
			}

			for ( int i = 0; i < textureArray.Length; i++ )
			{
				if ( textureArray[i].name == name )
				{
					return textureArray[i];
				}
			}

			return null;
		}

		public SpriteAtlas GetSpriteAtlas( string name )
		{
			if ( spriteAtlasArray == null )
			{
				return null;
			}

			for ( int i = 0; i < spriteAtlasArray.Length; i++ )
			{
				if ( spriteAtlasArray[i].name == name )
				{
					return spriteAtlasArray[i];
				}
			}

			return null;
		}

		public SpriteData GetSpriteData( string name )
		{
			if ( spriteDataArray == null )
			{
				return null;
			}

			for ( int i = 0; i < spriteDataArray.Length; i++ )
			{
				// Matches on the name of the entry's sprite, not of the SpriteData entry, so each
				// entry's sprite must be assigned.
				if ( spriteDataArray[i].sprite.name == name )
				{
					return spriteDataArray[i];
				}
			}

			return null;
		}

		public AnimationClip GetAnimationClip( string name )
		{
			if ( animationClipArray == null )
			{
				return null;
			}

			for ( int i = 0; i < animationClipArray.Length; i++ )
			{
				if ( animationClipArray[i].name == name )
				{
					return animationClipArray[i];
				}
			}

			return null;
		}

		[Serializable]
		public class SpritePath
		{
			public int index;
			public Vector2[] path;

			public SpritePath( int index, Vector2[] path )
			{
				this.index = index;
				this.path = path;
			}
		}

		[Serializable]
		public class SpriteData
		{
			public Sprite sprite;
			public SpritePath[] paths;

			public SpriteData( Sprite sprite, bool isGenerateCollision )
			{
				this.sprite = sprite;
				this.paths = null;

				if ( this.sprite != null && isGenerateCollision )
				{
					// あたり判定用のポリゴン情報作成処理
					GenerateSpritePath();
				}
			}

			/// <summary>
			/// Adding a PolygonCollider2D to an object with a SpriteRenderer makes Unity generate
			/// the outline from the sprite, so the renderer's sprite must be set before the
			/// collider is added. The outline is passed through OptimizePolygonCollider2D.Reduce
			/// and then copied path by path; paths stays null if no path remains.
			/// </summary>
			private void GenerateSpritePath()
			{
				var work = new GameObject( "Work" );
				var spriteRenderer = work.AddComponent<SpriteRenderer>();
				spriteRenderer.sprite = this.sprite;

				var poly2d = work.AddComponent<PolygonCollider2D>();

				OptimizePolygonCollider2D.Reduce( poly2d );

				if ( poly2d.pathCount >= 1 )
				{
					this.paths = new SpritePath[poly2d.pathCount];
					for ( var i = 0; i < poly2d.pathCount; i++ )
					{
						this.paths[i] = new SpritePath( i, poly2d.GetPath( i ) );
					}
				}

				spriteRenderer.sprite = null;

				// Object.Destroy cannot be used outside play mode, so in the editor the temporary
				// object is removed with DestroyImmediate.
				if ( Application.isPlaying )
				{
					UnityEngine.Object.Destroy( work );
				}
				else
				{
					UnityEngine.Object.DestroyImmediate( work );
				}
			}
		}
	}
