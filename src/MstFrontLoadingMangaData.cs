/*
 * Holds one loading-screen manga row, filled by SetData. imagePath is taken from image_path unless
 * an image_name column supplies a name under the manga folder.
 */
using UnityEngine;

public class MstFrontLoadingMangaData : MstBaseData {
    public MstFrontLoadingMangaData(AppData data) {
        SetData(data);
    }

    /// <summary> Id. </summary>
    public int frontLoadingMangaId { get; private set; }

    /// <summary> NGroupID. </summary>
    public int groupId { get; private set; }

    /// <summary> 漫画のタイトル. </summary>
    public string title { get; private set; }

    /// <summary> 漫画の画像. </summary>
    public string imagePath { get; private set; }

    public override void SetData(AppData param) {
        this.frontLoadingMangaId = (int)param["front_loading_manga_id"];
        this.groupId = (int)param["group_id"];
        this.title = (string)param["title"];
        this.imagePath = (string)param["image_path"];
        // A non-empty image_name wins, so "p1.png" becomes "loading/manga/p1.png". An empty
        // image_name keeps the image_path value read just before, and a missing column reads
        // image_path again.
        if (param.ContainsKey("image_name")) {
            if (!string.IsNullOrEmpty( (string)param["image_name"])) {
                this.imagePath = "loading/manga/" +  (string)param["image_name"];
            }
        }else{
            imagePath = (string)param["image_path"];
        }

    }

}
