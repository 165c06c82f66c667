/*
 * Holds one scene event photo from the character event tables: its id, type, story id, name and
 * small and full image paths. It also implements IMstUnlockInfo. Its unlockType is always
 * "chara_episode" and its description is always empty, because the row has no unlock data of its
 * own.
 */
using UnityEngine;
using static DEFINE_APP;

/// <summary>
/// OPキャライベントシーンフォトテーブルのマスターデータ
/// 
/// </summary>
public class MstStoryPhotoData : MstBaseData, IMstUnlockInfo
{
    public MstStoryPhotoData(AppData data)
    {
        SetData(data);
    }

    /// <summary>
    /// OPキャライベントシーンフォトテーブルのプライマリーキー
    /// </summary>
    public int photoId { get; private set; }

    /// <summary>
    /// フォトの種類
    /// </summary>
    public EPISODE.TYPE photoType { get; private set; }

    /// <summary>
    /// OPキャライベントストーリーテーブルのプライマリーキー
    /// </summary>
    public int storyId { get; private set; }

    /// <summary>
    /// フォト名称
    /// </summary>
    public string photoName { get; private set; }

    /// <summary>
    /// フォトアセット名（小）
    /// </summary>
    public string photoImagePathS { get; private set; }

    /// <summary>
    /// フォトアセット名（大）
    /// </summary>
    public string photoImagePathFull { get; private set; }

    /// <summary>
    /// 解放条件
    /// </summary>
    public string releaseCondition { get; private set; }

    /// <summary>
    /// 解放コメント
    /// </summary>
    public string releaseMessage { get; private set; }

    /// <summary>
    /// シーンイベントフォトは解放条件専用のデータを持たないので固定値で返す
    /// </summary>
    public string unlockType
    {
        get
        {
            return "chara_episode";
        }
    }

    /// <summary>
    /// シーンイベントフォトは解放条件専用のデータを持たない
    /// </summary>
    public string description
    {
        get
        {
            return string.Empty;
        }
    }

    public override void SetData(AppData appData)
    {
        photoId = (int)appData["photo_id"];
        // The photo type number is cast to EPISODE.TYPE without checking that it is defined.
        photoType = (EPISODE.TYPE)(int)appData["photo_type"];
        storyId = (int)appData["story_id"];
        photoName = (string)appData["photo_name"];
        // The photo_image_path_s column is preferred, and photo_img_name_s is read when that key
        // is absent.
        photoImagePathS = appData.ContainsKey("photo_image_path_s") ? (string)appData["photo_image_path_s"] : (string)appData["photo_img_name_s"];
        // The full image path uses the same rule: photo_image_path_full first, then
        // photo_img_name_full.
        photoImagePathFull = appData.ContainsKey("photo_image_path_full") ? (string)appData["photo_image_path_full"] : (string)appData["photo_img_name_full"];
    }
}
