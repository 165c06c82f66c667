/*
 * Builds image file names from per-type format strings and loads them through the inherited
 * LoadImage, always with false as the second argument. Card images are resolved from master card
 * data. Most card types format the card id with an illustration type. Still and background types
 * use the card's background path instead. Null user or master card data makes the card loaders
 * return without loading.
 */
using UnityEngine;
using System;

public class GameImageView : ImageComponent
{

    #region image names
    public void LoadImage(DEFINE_APP.FILE.IMAGE_TYPE imageType, long id, System.Action<bool> callback = null)
    {
        var fileName = GetImageFileName(imageType, id);
        this.LoadImage(fileName, false, callback);
    }

    public void LoadImage(DEFINE_APP.FILE.IMAGE_TYPE imageType, long id, long subId, System.Action<bool> callback = null)
    {
        var fileName = GetImageFileName(imageType, id, subId);
        this.LoadImage(fileName, false, callback);
    }

    public void LoadImageFormat(string format, long id)
    {
        // The caller's format fixes the layout, e.g. "chara_{0}.png" with id 12 gives
        // "chara_12.png".
        var fileName = string.Format(format, id);
        this.LoadImage(fileName, false, null);
    }

    public void LoadImageFormat(string format, long id, long subId)
    {
        var fileName = string.Format(format, id, subId);
        this.LoadImage(fileName, false, null);
    }

    public void LoadImageName(string fileName, System.Action<bool> cb = null)
    {
        this.LoadImage(fileName, false, cb);
    }

    #endregion
    #region File‚©‚ç‰æ‘œ–¼‚ÌŽæ“¾

    /// <summary>
    /// The format comes from FORMAT_IMAGE_NAMES for the image type; the overloads fill placeholders
    /// {0}, {1} and {2} in order, and string.Format ignores ids the format does not use.
    /// </summary>
    public static string GetImageFileName(DEFINE_APP.FILE.IMAGE_TYPE imageType, long id)
    {
        return string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[imageType], id);
    }

    public static string GetImageFileName(DEFINE_APP.FILE.IMAGE_TYPE imageType, long id, long subId)
    {
        return string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[imageType], id, subId);
    }

    public static string GetImageFileName(DEFINE_APP.FILE.IMAGE_TYPE imageType, long id, long subId, long subId2)
    {
        return string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[imageType], id, subId, subId2);
    }

    #endregion

    #region Card

    public void LoadCardImage(DEFINE_APP.FILE.IMAGE_TYPE imageType, UserCardData userCardData)
    {
        if (userCardData == null)
        {
            return;
        }
        // The user's chosen illustration type is passed on in place of the default of 1.
        LoadCardImage(imageType, userCardData.mstCardData, userCardData.illustType);
    }

    public void LoadCardImage(DEFINE_APP.FILE.IMAGE_TYPE imageType, MstCardData mstCardData, long illustType = 1)
    {
        if (mstCardData == null)
        {
            return;
        }
        LoadImage(GetCardImageName(imageType, mstCardData, illustType), false);
    }

    /// <summary>
    /// Returns null for null card data and an empty string for any image type not listed in the
    /// switch.
    /// </summary>
    public static string GetCardImageName(DEFINE_APP.FILE.IMAGE_TYPE imageType, MstCardData mstCardData, long illustType = 1)
    {
        if (mstCardData == null)
        {
            return null;
        }
        var fileName = string.Empty;

        switch (imageType)
        {
            case DEFINE_APP.FILE.IMAGE_TYPE.CARD_ICON:
            case DEFINE_APP.FILE.IMAGE_TYPE.CARD_DECK:
            case DEFINE_APP.FILE.IMAGE_TYPE.CARD_S:
            case DEFINE_APP.FILE.IMAGE_TYPE.CARD_L:
            case DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND:
                fileName = GetImageFileName(imageType, mstCardData.cardId, illustType);
                break;
            case DEFINE_APP.FILE.IMAGE_TYPE.CARD_STILL:
                // For stills the background path is itself a format string, e.g. "bg_{0}" with
                // illustration type 2 gives "bg_2".
                fileName = string.Format(mstCardData.bgImagePath, illustType);
                break;
            case DEFINE_APP.FILE.IMAGE_TYPE.CARD_VOICETEXT:
                fileName = GetImageFileName(imageType, mstCardData.cardId, illustType);
                break;
            case DEFINE_APP.FILE.IMAGE_TYPE.CARD_VOICETEXT_SUB:
                fileName = GetImageFileName(imageType, mstCardData.cardId, illustType);
                break;
            case DEFINE_APP.FILE.IMAGE_TYPE.CARD_BG_N:
            case DEFINE_APP.FILE.IMAGE_TYPE.CARD_BG_R:
            case DEFINE_APP.FILE.IMAGE_TYPE.CARD_BG_SR:
                // Background types use the stored path unchanged, without the illustration type.
                fileName = mstCardData.bgImagePath;
                break;
        }

        return fileName;
    }

    #endregion
}
