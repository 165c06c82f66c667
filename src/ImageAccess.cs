/*
 * Downloads an image and passes it to the callback as a Texture2D. When caching is enabled, the
 * decoded texture is kept in the shared Unity object cache under its file name. A cache hit then
 * counts as preloaded data, and OnSuccess reuses the cached texture. It decodes and caches only
 * when the lookup returns null.
 */
using System;
using UnityEngine;

public class ImageAccess : ResourceAccess
{
    private System.Action<ImageAccess, Texture2D> accessSuccess;

    private bool isTexture2DCash;

    public ImageAccess(string fileName, System.Action<ImageAccess, Texture2D> accessSuccess, System.Action<Access> giveupCallback, bool isTexture2DCash = false)
    {
        this.SetPath(DEFINE_APP.FILE.RESOURCE_TYPE.IMAGE, fileName, false);
        this.accessSuccess = accessSuccess;
        this.giveupCallback = giveupCallback;
        this.isTexture2DCash = isTexture2DCash;
    }

    protected override bool CheckPreLoadData()
    {
        if (this.isTexture2DCash)
        {
            if (Cache.ContainsUnityObject(this.fileName))
            {
                // On a cache hit the result becomes an empty array; OnSuccess takes the texture
                // from the cache instead of decoding these bytes.
                this.result = new byte[0];
                return true;
            }
            return false;
        }
        else
        {
            return base.CheckPreLoadData();
        }
    }

    protected override void OnSuccess()
    {
        // Without a callback, no texture is decoded or cached.
        if (this.accessSuccess != null)
        {
            Texture2D texture2D = null;

            if (this.isTexture2DCash)
            {
                texture2D = Cache.GetUnityObject<Texture2D>(this.fileName);
            }
            if (texture2D == null)
            {
                texture2D = UtilFile.ConversionTexture(this.result);

                if (this.isTexture2DCash)
                {
                    Cache.AddUnityObject(this.fileName, texture2D, Cache.CACHE_TYPE.PANEL);
                }
            }

            this.accessSuccess(this, texture2D);
        }
    }
}
