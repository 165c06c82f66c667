using UnityEngine;
using DG.Tweening;

/// <summary>
/// カードユニークスキル用演出制御のコンポーネント
/// </summary>
public class CardUniqueSkillAnimationManager : MonoBehaviour
{

}
