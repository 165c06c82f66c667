/*
 * Produces a white texture whose alpha is a Gaussian-blurred copy of the source texture's alpha,
 * in two one-dimensional passes: vertical into a buffer, then horizontal into the result. Results
 * are cached per source texture together with the sigma used. A call with the same source and
 * sigma returns the cached texture, a different sigma rebuilds and overwrites it, and Release
 * empties both dictionaries.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// テクスチャーを生成用のクラス
/// </summary>
public static class BuildTexture {

	//=====================================================================
	// テクスチャ系
	//=====================================================================
	//--------------------------------------------------------------------
	/// <summary>
	/// ガウス分布に基づいた加重平均フィルター
	/// ぼかしをかけたテクスチャをコピーして生成します
	/// </summary>
	/// <param name="tex">ぼかすテクスチャ</param>
	/// <param name="sig">標準偏差</param>
	/// <param name="isCache">生成結果をキャッシュするか</param>
	public static Texture2D CreateWhiteBlurTexture( Texture2D tex, float sig, bool isCache = true ) {
		if ( isCache && _textureCache.ContainsKey( tex ) && _cacheSigma.ContainsKey( tex ) && _cacheSigma[ tex ] == sig ) {
			return _textureCache[ tex ];
		}
		// The requested sigma is saved for the cache because sig is doubled and squared below.
		float cacheSig = sig;
		int texX = tex.width;
		int texY = tex.height;
		// The kernel reaches three sigma on each side, so sig 1 gives Ceil(3)*2+1 = 7 taps with q
		// = 3.
		int kernelSize = (int)(Mathf.Ceil( 3 * sig ) * 2 + 1);
		int q = (kernelSize - 1) / 2;
		float[] kernel = new float[kernelSize];
		sig = 2.0f * sig * sig;

		// ガウス分布値の総和を求める
		float sigSum = Mathf.Sqrt( Mathf.PI * sig );
		// Dividing by sqrt(2πσ²) makes the weights sum to about one.
		for ( int i = 0; i < kernelSize; ++i ) {
			int t = (i - q) * (i - q);
			// カーネル生成　e^(-t/(2*σ^2)) ただし σ=Sigma
			kernel[i] = Mathf.Exp( -t / sig ) / sigSum;
		}

		float[] newTexPixels = tex.GetPixels( 0 ).Select( x => x.a ).ToArray();
		float[] bufTexPixels = new float[ newTexPixels.Length ];

		Color[] retPixels = new Color[ newTexPixels.Length ];

		for ( int x = 0; x < texX; x ++ ) {
			for ( int y = 0; y < texY; y ++ ) {
				float pix = 0f;
				for ( int k = 0; k < kernelSize; ++k ) {
					int yq = y + k - q;
					// Taps outside the texture are skipped without renormalizing, so alpha fades
					// toward the borders.
					if ( yq < 0 || yq >= texY ) {
						continue;
					}
					// カーネル値とテクスチャ値を畳み込みする
					pix += kernel[k] * newTexPixels[ x + yq * texX ];
				}
				bufTexPixels[ x + y * texX ] = pix;
			}
		}
		for ( int x = 0; x < texX; x ++ ) {
			for ( int y = 0; y < texY; y ++ ) {
				float pix = 0f;
				for ( int k = 0; k < kernelSize; ++k ) {
					int xq = x + k - q;
					if ( xq < 0 || xq >= texX ) {
						continue;
					}
					pix += kernel[k] * bufTexPixels[ xq + y * texX ];
				}
				retPixels[ x + y * texX ] = new Color( 1f, 1f, 1f, pix );
			}
		}
		Texture2D ret = new Texture2D( texX, texY );
		ret.SetPixels( retPixels );
		ret.Apply();
		if ( isCache ) {
			_textureCache[ tex ] = ret;
			_cacheSigma[ tex ] = cacheSig;
		}
		return ret;
	}
	private static Dictionary<Texture2D, Texture2D> _textureCache = new Dictionary<Texture2D, Texture2D>();
	private static Dictionary<Texture2D, float> _cacheSigma = new Dictionary<Texture2D, float>();
	
	public static void Release () {
		_textureCache.Clear();
		_cacheSigma.Clear();
	}
}
