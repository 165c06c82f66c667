/*
 * Loads the avatar root prefab under parent, shows and prepares it for the costume, then gives it
 * a layer, a sorting layer and a draw order.
 */
using UnityEngine;

/// <summary>
/// アバターモデルを読み込み、表示レイヤー・描画順まで設定して返す.
/// </summary>
public static class AvatarSimpleGenerator
{
	public static AvatarModelRoot Get(int costumeId, Transform parent, AvatarModelRoot.Option option, DEFINE_APP.LAYERS layer, string sortingLayerName, int drawOrder)
	{
		AvatarModelRoot avatar = PrefabBehaviour.Load<AvatarModelRoot>(DEFINE_PREFAB.PARTS.AVATAR.AVATAR_MODEL_ROOT, parent);
		avatar.Show();
		avatar.Prepare(costumeId, option);
		UtilComponent.SetLayer(avatar.gameObject, layer);
		// These reach only the models Prepare loaded, so they must come after it.
		avatar.SetSortingLayer(sortingLayerName);
		avatar.SetDrawOrder(drawOrder);
		return avatar;
	}
}
