/*
 * Holds the sprite entries for one avatar part. The constructor keeps the part ID and, when a JSON
 * asset is given, parses its "sprite" table against the atlas texture by the same rules as
 * AvatarMaker.LoadInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarPackerInfo
{
    public DEFINE_APP.AVATAR.GROUP layerGroup{get;private set;}
    public string partID{get;private set;}
    public List<ImagePack.PackerInfo> packerInfo{get;private set;}


    public AvatarPackerInfo(string in_partID,Texture2D atlas,TextAsset json)
    {
        partID = in_partID;
        packerInfo = new List<ImagePack.PackerInfo>();
        // A null JSON asset leaves packerInfo empty, and an empty text does too, through
        // LoadInfo's early return.
        if(json != null)
        {
            packerInfo.AddRange(LoadInfo(atlas,json.text).ToArray());
        }
    }

    public List<ImagePack.PackerInfo> LoadInfo(Texture2D texture, string json)
    {
        List<ImagePack.PackerInfo> rerutnValue = new List<ImagePack.PackerInfo>();

        if (json == string.Empty)
        {
            return rerutnValue;
        }

        ImagePack.PackerInfo mPackeInfo;

        AppData mAppData = MiniJsonData.Deserialize(json);

        AppData mSprite_data = mAppData["sprite"];

        foreach (KeyValuePair<object, object> kv in mSprite_data)
        {
            AppData mDef = (AppData)kv.Value;
            mPackeInfo = new ImagePack.PackerInfo(texture, (string)kv.Key,
                (int)((long)mDef[0]), (int)((long)mDef[1]), (int)((long)mDef[2]), (int)((long)mDef[3]));
            rerutnValue.Add(mPackeInfo);
        }
        return rerutnValue;
    }
}
