/*
 * Loads a sprite atlas from an asset bundle and lists its sprite entries. GetAtlasJson and
 * GetAtlasTexture look up a text asset and a texture under a path plus a fixed suffix, and
 * LoadInfo turns the JSON's "sprite" table into one PackerInfo per entry, bound to the given
 * texture. A missing asset is logged and gives an empty string or null. LoadInfo returns an empty
 * list for an empty string, so a missing JSON asset yields no entries.
 */
using System.Collections.Generic;

using UnityEngine;
/// <summary>
/// 同梱してくるパーツを全て展開して一枚の画像にして配置
///  
/// </summary>
public class AvatarMaker :  ImagePack.ImagePacker
{
    public static List<ImagePack.PackerInfo> LoadInfo(Texture2D texture, string json)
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
            // Each value under "sprite" is read as four numbers at indices 0 to 3, unboxed as long
            // and narrowed to int; the table key is passed along as the entry's string.
            mPackeInfo = new ImagePack.PackerInfo(texture, (string)kv.Key,
                (int)((long)mDef[0]), (int)((long)mDef[1]), (int)((long)mDef[2]), (int)((long)mDef[3]));
            rerutnValue.Add(mPackeInfo);
        }
        return rerutnValue;
    }

    public static string SPRITE_ATLAS_NAME = "sprite_atlas";
    public static string SPRITE_ATLAS_JSON_NAME = SPRITE_ATLAS_NAME+"_json";
    

    static bool GetAssetBundleData(out UnityEngine.Object obj,AssetBundle in_assetBundle,string in_path)
    {
        obj = in_assetBundle.LoadAsset(in_path);
        if(obj==null){
            AppDebug.Log("AssetBundleにデータがありません。("+in_assetBundle.name+":"+in_path+")","Develop");
            return false;
        }
        return true;
    }

    public static string GetAtlasJson(AssetBundle in_assetBundle,string in_path)
    {
        UnityEngine.Object mObj;
        // For in_path "face" the asset looked up is "face_sprite_atlas_json".
        if(GetAssetBundleData(out mObj,in_assetBundle,in_path + "_" + SPRITE_ATLAS_JSON_NAME)){
            TextAsset mReturn = (TextAsset)mObj;
            return mReturn.ToString();
        }
        return string.Empty;
    }

    public static Texture2D GetAtlasTexture(AssetBundle in_assetBundle, string in_path)
    {
        UnityEngine.Object mObj;
        if(GetAssetBundleData(out mObj,in_assetBundle,in_path + "_" + SPRITE_ATLAS_NAME)){
            Texture2D mReturn = (Texture2D)mObj;
            return mReturn;
        }
        return null;
    }
}
