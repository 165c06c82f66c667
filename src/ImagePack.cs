/*
 * Lays textures out row by row into one new RGBA32 atlas and returns each placed texture's pixel
 * rectangle by name. PackImage does this in two passes: it first computes every position and the
 * used height, then sizes the atlas from that height and copies the pixels in. PackerInfo pairs a
 * texture and name with one such rectangle. ReleaseTexture destroys a texture, such as an atlas,
 * once the caller is done with it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ImagePack
{
	/// <summary>
	/// アトラス内の1枚分の位置 (ピクセル).
	/// </summary>
	public class PackerInfo
	{
		public Texture2D texture { get; private set; }
		public string name { get; private set; }
		public Rect rect { get; private set; }

		public PackerInfo(Texture2D texture, string name, int x, int y, int width, int height)
		{
			this.texture = texture;
			this.name = name;
			this.rect = new Rect(x, y, width, height);
		}
	}

	/// <summary>
	/// 複数のテクスチャを1枚のアトラスに並べる.
	/// </summary>
	public class ImagePacker
	{
		/// <summary>
		/// 左下から横に並べ、幅 width を超えると上の段へ送る (段の高さはその段で一番高い画像).
		/// isPowerOfTwo で辺を2の累乗に、isSquare で正方形に切り上げる. 高さが maxSize を
		/// 超える分は入らない画像として rects に載せない. rects は画像名ごとのピクセル矩形.
		/// </summary>
		public void PackImage(Texture2D[] textures, bool isPowerOfTwo, bool isSquare, int width, int maxSize, int padding,
			out Texture2D atlas, out Dictionary<string, Rect> rects)
		{
			rects = new Dictionary<string, Rect>();
			List<KeyValuePair<Texture2D, Rect>> placed = new List<KeyValuePair<Texture2D, Rect>>();
			int x = 0, y = 0, rowHeight = 0, usedHeight = 0;
			foreach (Texture2D texture in textures)
			{
				if (texture == null) continue;
				// A row wraps only if it already holds an image (x > 0). Example: with width 256
				// and padding 2, images 100x50, 100x80 and 100x40 land at (0,0), (102,0) and
				// (0,82), giving a used height of 122.
				if (x > 0 && x + texture.width > width)
				{
					x = 0;
					y += rowHeight + padding;
					rowHeight = 0;
				}
				// The wrap above happens before this check, so a skipped image still ends the row.
				// Since y never shrinks, a shorter image after it may still fit.
				if (y + texture.height > maxSize) continue;
				Rect rect = new Rect(x, y, texture.width, texture.height);
				placed.Add(new KeyValuePair<Texture2D, Rect>(texture, rect));
				// With duplicate names, both images are drawn, but only the later rectangle is
				// kept here.
				rects[texture.name] = rect;
				x += texture.width + padding;
				rowHeight = Mathf.Max(rowHeight, texture.height);
				usedHeight = Mathf.Max(usedHeight, y + texture.height);
			}
			int atlasWidth = width;
			// The height stays at least 1 when nothing was placed, for example with an empty or
			// all-null array.
			int atlasHeight = Mathf.Max(1, usedHeight);
			if (isPowerOfTwo)
			{
				// For example, 122 becomes 128, and 256 stays 256.
				atlasWidth = Mathf.NextPowerOfTwo(atlasWidth);
				atlasHeight = Mathf.NextPowerOfTwo(atlasHeight);
			}
			if (isSquare)
			{
				// The atlas takes the larger side, after any power-of-two rounding.
				atlasWidth = atlasHeight = Mathf.Max(atlasWidth, atlasHeight);
			}
			atlas = new Texture2D(atlasWidth, atlasHeight, TextureFormat.RGBA32, false);
			foreach (KeyValuePair<Texture2D, Rect> item in placed)
			{
				// Rectangles count from the bottom-left, as Texture2D pixel coordinates do, and
				// GetPixels needs a readable source texture.
				atlas.SetPixels((int)item.Value.x, (int)item.Value.y, (int)item.Value.width, (int)item.Value.height, item.Key.GetPixels());
			}
			// Apply uploads the written pixels so the atlas can be drawn.
			atlas.Apply();
		}

		public void ReleaseTexture(Texture2D texture)
		{
			// UnityEngine.Object.Destroy takes effect at the end of the current frame.
			Object.Destroy(texture);
		}
	}
}
