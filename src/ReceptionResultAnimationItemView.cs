/*
 * Shows one obtained item on the result screen. Init fills the view from a ReceptionResultItemInfo
 * and hides it at scale zero, and StartAnimation reveals it after a delay based on its index.
 * FinishAnimation is the skip path that sets the scale directly, and because both paths share
 * isAlreadyAnimationEnd, the owner's callback runs once per view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 自作のアイテム表示クラス - アニメーション側
/// </summary>
public class ReceptionResultAnimationItemView : ItemInfoView {

    #region SerializedFields
    /// <summary>
    /// Shown only for card items, following item.isNew.
    /// </summary>
    [SerializeField] GameObject objNew = null;
    
    /// <summary>
    /// アイテムのオープニング演出
    /// </summary>
    [SerializeField] AnimationClip itemAppearAnimation;
    
    /// <summary>
    /// 登場演出のパーティクル
    /// </summary>
    [SerializeField] GameObject objParticle = null;

    /// <summary>
    /// 登場演出のScaleを左右などで変えるため変数化してる
    /// </summary>
    [SerializeField]  
    Transform[]      trAnimationArray;

    /// <summary>
    /// アイテム画像の演出
    /// 演出をスキップする際の見た目設定用に取っておく
    /// </summary>
    [SerializeField]    TweenScaleTo twnScaleTo;

    /// <summary>
    /// アイテム個数表示用のTxt
    /// </summary>
    [SerializeField] Text txtItemCount;
    #endregion

    #region 変数
    private            int      myIndex;
    /// <summary>
    /// Set by whichever of StartAnimation or FinishAnimation ends first, after which the other does
    /// nothing.
    /// </summary>
    private            bool     isAlreadyAnimationEnd = false;
    private            Action   callbackFinishAnimation;
    private readonly   float    animationDelayTime    =      0.3f;
    
    #endregion
    /// <summary>
    /// 初期化メソッド
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    /// <param name="callbackFinishAnimation"></param>
    public void Init(int index, ReceptionResultItemInfo item, Action callbackFinishAnimation) {
        this.callbackFinishAnimation = callbackFinishAnimation;
        myIndex                      = index;
        if (item.itemType.Equals(DEFINE_APP.ITEM_TYPE.CARD)) {
            // Card items are drawn from the card master by itemId; other item types go through the
            // base Init.
            cardDataView.Init(Cache.mst.card[item.itemId]);
            UtilComponent.SetActive(objNew, item.isNew);
        } else {
            Init(item, item.isNew);
        }

        // Starts at zero scale so the item stays invisible until its scale tween plays or a skip
        // sets the scale.
        gameObject.transform.localScale = Vector3.zero;
        txtItemCount.text = string.Format("×{0}",item.itemQty);

    }

    /// <summary>
    /// スプレッドカードアニメーション
    /// </summary>
    public IEnumerator StartAnimation() {
        // Stagger: index 0 plays at once, and index 3 plays after 0.3 * 3 = 0.9 seconds.
        yield return new WaitForSeconds(animationDelayTime * myIndex);
        // Stops here if a skip has already finished this view, so there is no SE and no second
        // callback.
        if (isAlreadyAnimationEnd) yield break;
        twnScaleTo.Play();
        PlayParticle();
        AppMgrs.audio.PlaySe("se_gm_result_item");
        isAlreadyAnimationEnd = true;
        callbackFinishAnimation();
    }

    public void PlayParticle() {
        UtilComponent.SetActive(objParticle, true);
    }

    public void StopParticle() { Destroy(objParticle);}

    /// <summary>
    /// スキップ再生時用-カードを表示
    /// </summary>
    public void FinishAnimation() {
        if (isAlreadyAnimationEnd) return;

        isAlreadyAnimationEnd = true;
        // Sets every listed transform to full scale, the end state of the entry animation, without
        // playing it.
        for (int i = 0; i < trAnimationArray.Length; ++i) {
            trAnimationArray[i].localScale = Vector3.one;
        }
        callbackFinishAnimation();
    }
    
}
