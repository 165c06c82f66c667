/*
 * Holds one explanation page. Several records can share frontExplainId and are told apart by
 * index. SetData derives imagePath from the row, and AddDownload queues that image so it is
 * fetched before the page is shown.
 */
using UnityEngine;

public class MstFrontExplainData : MstBaseData {
    public MstFrontExplainData(AppData data) {
        SetData(data);
    }

    /// <summary> ID. </summary>
    public int id { get; private set; }

    /// <summary> コンテンツID. </summary>
    public int frontExplainId { get; private set; }

    /// <summary> 説明文の番号. </summary>
    public int index { get; private set; }

    /// <summary> 解説のタイトル. </summary>
    public string title { get; private set; }

    /// <summary> 解説の内容. </summary>
    public string detail { get; private set; }

    /// <summary> 画像のパス(デプロイ前). </summary>
    public string imagePath { get; private set; }

    /// <summary> 動画のパス(デプロイ前). </summary>
    public string moviePath { get; private set; }

    public override void SetData(AppData data) {
        this.id = (int)data["id"];
        this.frontExplainId = (int)data["front_explain_id"];
        this.index = (int)data["index"];
        this.title = (string)data["title"];
        this.detail = (string)data["detail"];

	    // If an image_name column exists and is non-empty, the path is built from it, so
	    // "tip01.png" becomes "explain/tip01.png". If the column exists but is empty, imagePath
	    // stays unset. Only when the column is absent is image_path used verbatim.
	    if (data.ContainsKey("image_name")) {
			if(!string.IsNullOrEmpty( (string)data["image_name"])){
				imagePath =  "explain/" + (string)data["image_name"];
			}
        }else{
        	this.imagePath = (string)data["image_path"];
        }

        this.moviePath = (string)data["movie_path"];

    }

    /// <summary>
    /// Accepts a null downloader and does nothing. Only imagePath is passed to dl.AddImage.
    /// </summary>
    public void AddDownload (ResourceDownLoad dl)
    {
        if (dl == null) return;
        if (!string.IsNullOrEmpty(this.imagePath))
        {	
            dl.AddImage(this.imagePath);
        }
        if (!string.IsNullOrEmpty(this.moviePath))
        {
            // ムービー未実装
        }
    }
}
