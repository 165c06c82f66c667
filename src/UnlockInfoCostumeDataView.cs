/*
 * Shows a costume unlock entry. It initializes the base unlock view with the badge enabled and no
 * unlock callback, then loads the same costume thumbnail, picked by character id and costume
 * number, into every image slot.
 */
using System;
using UnityEngine;

public class UnlockInfoCostumeDataView : UnlockInfoDataView
{
    [SerializeField]
    private GameImageView[] imgCostume;

    public void InitCostume(UserCharaCostumeData userCharaCostumeData, Action<BaseDataView> callbackOnTapOpen)
    {
        this.Init(userCharaCostumeData, callbackOnTapOpen, true, null);

        if (imgCostume != null)
        {
            for (int i = 0; i < imgCostume.Length; i++)
            {
                this.imgCostume[i].LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.ROOM_AVATAR_THUMBNAIL, 
                    (long)userCharaCostumeData.mstCharaCostumeData.charaId,
                    (long)userCharaCostumeData.mstCharaCostumeData.costumeNo,
                    null
                );
            }
        }
    }
}
