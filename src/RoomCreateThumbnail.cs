/*
 * Makes a room thumbnail with a camera on the same GameObject. Prepare must run first: it gives
 * the camera a screen-sized render texture and turns the component off. Execute stores the
 * callback and target size, positions the camera, and turns the component back on. OnPostRender
 * turns it off again, reads the captured rect, scales it and passes the texture to the callback.
 */
using UnityEngine;

public class RoomCreateThumbnail : ContentsBehaviour
{
    RoomContext context = null;
    bool isPrepared = false;
    System.Action<Texture2D> onRenderEnded = null;
    Camera renderCamera = null;
    Bounds renderBounds;
    Vector2 thumbnailSize;

    /// <summary>
    /// 事前準備
    /// </summary>
    public void Prepare(RoomContext context)
    {
        // Later calls do nothing, so the render texture is created only once.
        if (isPrepared)
        {
            return;
        }

        this.context = context;
        this.isPrepared = true;
        this.renderCamera = gameObject.GetComponent<Camera>();
        this.renderCamera.targetTexture = new RenderTexture(Screen.width, Screen.height, 24);
        this.renderBounds = new Bounds();

        UtilComponent.SetActive(this, false);
    }

    /// <summary>
    /// サムネイルを作成する
    /// </summary>
    public void Execute(Bounds renderBounds, Vector2 thumbnailSize, System.Action<Texture2D> onRenderEnded)
    {
        if (!isPrepared)
        {
            return;
        }

        // A second Execute before the render replaces the first callback and size.
        this.onRenderEnded = onRenderEnded;
        this.thumbnailSize = thumbnailSize;

        var worldUnitSize = AppMgrs.screen.screenUnitSize;
        var screenSize = new Vector2(Screen.width, Screen.height);

        // Boundsのサイズ計算
        this.renderBounds.size = renderBounds.size * worldUnitSize;
        // The center field actually stores the lower-left corner of a rect of that size centered
        // on the screen. For example, on a 1080 by 1920 screen a 400 by 300 area gives (340, 810).
        this.renderBounds.center = new Vector3(screenSize.x * 0.5f - this.renderBounds.size.x * 0.5f, screenSize.y * 0.5f - this.renderBounds.size.y * 0.5f);
        // This uses the parameter's center, not the field. The camera's z is the negative of the
        // room view offset's z.
        this.transform.SetLocalPosition(renderBounds.center.x * worldUnitSize, renderBounds.center.y * worldUnitSize, -context.roomViewOffset.localPosition.z);

        UtilComponent.SetActive(this, true);
    }

    void OnPostRender()
    {
        // Turning off first means one Execute produces one capture.
        UtilComponent.SetActive(this, false);

        // ReadPixels copies from the active render texture, so the camera's target is made active
        // before reading.
        RenderTexture.active = renderCamera.targetTexture;
        Texture2D texture = new Texture2D((int)this.renderBounds.size.x, (int)this.renderBounds.size.y, TextureFormat.RGB24, false);
        Rect rect = new Rect(this.renderBounds.center.x, this.renderBounds.center.y, this.renderBounds.size.x, this.renderBounds.size.y);

        texture.ReadPixels(rect, 0, 0);
        texture.Apply();

        TextureScale.Bilinear(texture, (int)this.thumbnailSize.x, (int)this.thumbnailSize.y);

        if (this.onRenderEnded != null)
        {
            this.onRenderEnded(texture);
        }
    }
}
