/*
 * Fills a fixed row of flare renderers from one of four sprite sets, chosen by a string key: UR,
 * SSRorSR, Other or Result. GachaGlassComponent calls Init whenever a phase needs a different
 * flare look.
 */
using UnityEngine;

/* flareの順序 (前面から) 枚数と素材数に関しては、枚数が多い方の優先
 *      1:tgt fare_flash
 *      2:tgt fare_ray
 *      3:tgt fare_half
 *      4:tgt fare_back
 */

public class GachaGlassFlareComponent : PrefabBehaviour {

    [SerializeField] SpriteRenderer[] sprFlareTargets;
    [SerializeField] Sprite[] sprFlareMaterialUR;
    [SerializeField] Sprite[] sprFlareMaterialSSRorSR;
    [SerializeField] Sprite[] sprFlareMaterialOther;
    [SerializeField] Sprite[] sprFlareMaterialResult;

    /// <summary>
    /// A key outside the four leaves every renderer unchanged.
    /// </summary>
    public void Init( string isWhat ) {

        if( isWhat == "UR" ) {
            Sprite[] sprWork = sprFlareMaterialUR;

            // Target i takes element i and is activated only if that element exists and is not
            // null; otherwise it is hidden and keeps its old sprite. For example, four targets and
            // a two-sprite set leave targets 2 and 3 hidden. The order of the && checks avoids
            // indexing past the end of the array.
            for( int i = 0; i < sprFlareTargets.Length; i++ ) {

                // 素材数がターゲット数と数が合わない時の対応
                if( i < sprWork.Length && ( sprWork[i] != null ) ) {
                    sprFlareTargets[i].sprite = sprWork[i];
                }
                UtilComponent.SetActive( sprFlareTargets[i].gameObject, ( i < sprWork.Length ) && ( sprWork[i] != null ) );
            }
        }

        if( isWhat == "SSRorSR" ) {
            Sprite[] sprWork = sprFlareMaterialSSRorSR;

            for( int i = 0; i < sprFlareTargets.Length; i++ ) {

                // 素材数がターゲット数と数が合わない時の対応
                if( i < sprWork.Length && ( sprWork[i] != null ) ) {
                    sprFlareTargets[i].sprite = sprWork[i];
                }
                UtilComponent.SetActive( sprFlareTargets[i].gameObject, ( i < sprWork.Length ) && ( sprWork[i] != null ) );
            }
        }
        if( isWhat == "Other" ) {
            Sprite[] sprWork = sprFlareMaterialOther;

            for( int i = 0; i < sprFlareTargets.Length; i++ ) {

                // 素材数がターゲット数と数が合わない時の対応
                if( i < sprWork.Length && ( sprWork[i] != null ) ) {
                    sprFlareTargets[i].sprite = sprWork[i];
                }
                UtilComponent.SetActive( sprFlareTargets[i].gameObject, ( i < sprWork.Length ) && ( sprWork[i] != null ) );
            }
        }
        if( isWhat == "Result" ) {
            Sprite[] sprWork = sprFlareMaterialResult;

            for( int i = 0; i < sprFlareTargets.Length; i++ ) {

                // 素材数がターゲット数と数が合わない時の対応
                if( i < sprWork.Length && ( sprWork[i] != null ) ) {
                    sprFlareTargets[i].sprite = sprWork[i];
                }
                UtilComponent.SetActive( sprFlareTargets[i].gameObject, ( i < sprWork.Length ) && ( sprWork[i] != null ) );
            }
        }
    }
}
