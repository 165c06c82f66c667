/*
 * Holds one announcement: its title, category, up to four image and text pairs, OS type, priority,
 * banner, linked transition and date window. SetData resolves the transition from
 * Cache.mst.frontTransition once at load time. Badge state is not stored on the instance; it is
 * delegated to AppMgrs.badge by id. timeSpan is recomputed from the current app time on each read.
 */
using UnityEngine;
using System;

public class MstInfoData : MstBaseData
{

    public MstInfoData(AppData data)
    {
        SetData(data);
    }

    /// <summary>
    /// The id is read with a long cast, unlike the int ids in the other rows.
    /// </summary>
    public long id { get; private set; }

    /// <summary>
    /// タイトル
    /// </summary>
    public string title { get; private set; }

    /// <summary>
    /// インフォのカテゴリーID
    /// </summary>
    public int infoCategory { get; private set; }

    /// <summary>
    /// 画像パス1
    /// </summary>
    public string image_path1{ get; private set; }

    /// <summary>
    /// 画像説明1
    /// </summary>
    public string description1{ get; private set; }

    /// <summary>
    /// 画像パス2
    /// </summary>
    public string image_path2{ get; private set; }

    /// <summary>
    /// 画像説明2
    /// </summary>
    public string description2{ get; private set; }

    /// <summary>
    /// 画像パス3
    /// </summary>
    public string image_path3{ get; private set; }

    /// <summary>
    /// 画像説明3
    /// </summary>
    public string description3{ get; private set; }

    /// <summary>
    /// 画像パス4
    /// </summary>
    public string image_path4{ get; private set; }

    /// <summary>
    /// 画像説明4
    /// </summary>
    public string description4{ get; private set; }

    //StartBugOS情報で出るバグに関しての説明
    public enum INFO_CATEGORY
    {
        BUG = 4
    }

    /// <summary>
    /// OS種別
    /// </summary>
    public int osType { get; private set; }

    /// <summary>
    /// 優先度
    /// </summary>
    public int priority { get; private set; }

    /// <summary>
    /// バナーURL
    /// </summary>
    public string banner { get; private set; }

    /// <summary>
    /// 遷移ID
    /// </summary>
    public int transitionId { get; private set; }

    //遷移情報があるかどうか
    public bool isTransition { get; private set; }

    //遷移情報
    public MstFrontTransitionData mstTransitionData { get; private set; }

    /// <summary>
    /// 開始日
    /// </summary>
    public DateTime openDate { get; private set; }

    /// <summary>
    /// 終了日
    /// </summary>
    public DateTime closeDate { get; private set; }

    /// <summary>
    /// 開始時からの時間
    /// </summary>
    public TimeSpan timeSpan { get { return AppDateTime.Now - openDate; } }

    /// <summary>
    /// バッチ
    /// </summary>
    public bool isBadge {
        // The badge manager is queried on every read, so the value follows read state changes made
        // elsewhere.
        get { return AppMgrs.badge.IsBadgeInfo(id); }
        // Assigning false marks this announcement as read; assigning true does nothing.
        set { if (!value) AppMgrs.badge.ReadInfo(id); }
    }

    public override void SetData(AppData data)
    {
        id = (long)data["info_id"];
        title = (string)data["title"];
        infoCategory = (int)data["info_category"];
        // Each image path prefers the image_pathN column and falls back to imageN when that key is
        // absent.
        image_path1 = data.ContainsKey("image_path1") ? (string)data["image_path1"] : (string)data["image1"];
        description1 = (string)data["description1"];
        image_path2 = data.ContainsKey("image_path2") ? (string)data["image_path2"] : (string)data["image2"];
        description2 = (string)data["description2"];
        image_path3 = data.ContainsKey("image_path3") ? (string)data["image_path3"] : (string)data["image3"];
        description3 = (string)data["description3"];
        image_path4 = data.ContainsKey("image_path4") ? (string)data["image_path4"] : (string)data["image4"];
        description4 = (string)data["description4"];
        osType = (int)data["os_type"];
        priority = (int)data["priority"];
        banner = (string)data["banner_url"];
        transitionId = (int)data["transition_id"];
        // frontTransition must be loaded before announcements. When the id is not found,
        // isTransition is false and mstTransitionData stays null.
        isTransition = Cache.mst.frontTransition.ContainsKey(transitionId);
        if (isTransition)
            mstTransitionData = Cache.mst.frontTransition[transitionId];
        openDate = GetMinDate(data, "open_date");
        closeDate = GetMaxDate(data, "close_date");
    }
}
