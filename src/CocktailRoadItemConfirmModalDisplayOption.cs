/*
 * Carries only the prefab path for the item confirm modal.
 */
using UnityEngine;
/// <summary>
/// アイテム確認モーダル
/// </summary>
public class CocktailRoadItemConfirmModalDisplayOption : ModalDisplayOption
{
    public CocktailRoadItemConfirmModalDisplayOption(string prefabPath) : base(prefabPath)
    {
    }
}
