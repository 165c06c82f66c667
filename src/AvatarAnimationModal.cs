/*
 * Shows a preview avatar in a modal with one button for each playable motion. When the modal is
 * about to appear, it reads the costume of the first main room avatar and gathers the motion names
 * of every master costume without duplicates. It preloads those motion bundles, and only then does
 * Create load the avatar resources, build the model and buttons, and signal ViewDidAppear. Play
 * buttons call back into OnPlayAnimation, which reads the loop and immediate toggles. CreateAvatar
 * rebuilds the model from the shared costumeId, which the avatar select modal can change.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using static DEFINE_APP.AVATAR;


public class AvatarAnimationModal : ModalController
{

    [SerializeField]
    Transform avatarParent;

    [SerializeField]
    Transform buttonParent;

    [SerializeField]
    GameObject buttonTemplate;

    [SerializeField]
    Toggle loopPlayToggle;

    [SerializeField]
    Toggle immediatePlayToggle;

    [SerializeField]
    ButtonComponent closeButton;

    [SerializeField]
    ButtonComponent initializeButton;

    [SerializeField]
    ButtonComponent avatarSelectButton;

    // メインで着ている服情報.
    AvatarData avatarData;

    // ロードされたアバターモデル.
    AvatarModelRoot avatarModel;

    // メインで着ている服のコスチュームID.
    int costumeId;

    // 再生できる各モーションリスト.
    List<string> animationList = new List<string>();

    protected override void ViewActionWillAppear()
    {
        closeButton.BtnInit(
            () =>
            {
                HideModal();
            },
            ButtonComponent.Trigger.OnClick);

        initializeButton.BtnInit(
            OnAvatarInitialize,
            ButtonComponent.Trigger.OnClick);
        avatarSelectButton.BtnInit(
            OnAvatarSelect,
            ButtonComponent.Trigger.OnClick);

        // 現在着ている服のリストを取得
        avatarData = Cache.user.room.GetMainRoomAvatarData()[0];
        costumeId = avatarData.costumeId;


        // コスチュームごとに再生可能なモーション一覧を生成する
        //
        // マスタ内のコスチューム情報から、該当リソースのファイル名を作成し、重複チェックを行ったうえでリストに追加する
        // リソースの読み込みをしないことで、ローディング時間の短縮を狙う

        // 重複排除用のリストをバンドル名で初期化.
        List<string> tmpAnimBundles = new List<string>();

        // バンドル名のフォーマット.
        string animBaseString = "animations/avatar_base/{0}.unity3d";

        // 各コスチュームのバンドルチェック.
        foreach (MstCharaCostumeData data in Cache.mst.charaCostume.Values)
        {
            string[] animations = data.GetAnimationNames();

            // A costume can list several motions. The same name in two costumes, e.g. "walk",
            // yields one bundle "animations/avatar_base/walk.unity3d" and one list entry.
            for (int i = 0; i < animations.Length; i++)
            {
                // バンドル名を作成.
                string bundle = string.Format(animBaseString, animations[i]);

                // 重複条件を確認してリストに追加.
                if (!tmpAnimBundles.Contains(bundle))
                {
                    // The bundle list and the name list grow together, so each kept name has its
                    // bundle in the preload set.
                    tmpAnimBundles.Add(bundle);
                    animationList.Add(animations[i]);
                }
            }
        }

        // アルファベット順にソート.
        animationList.Sort();

        // アバターモデルとアニメーションクリップの読み込み処理.
        RoomResourcesPreload.instance.Set(tmpAnimBundles,
            () =>
            {
                // Create runs only from the preload callback, so the avatar and buttons are built
                // after the motion bundles are loaded.
                Create();
            }, true);
    }

    /// <summary>
    /// アバター作成.
    /// </summary>
    void Create()
    {
        // The costume resources for costumeId are set up first. The model and buttons are built in
        // the callback, and ViewDidAppear comes last, after they exist.
        RoomResourcesPreload.instance.SetAvatar(
                   costumeId,
        () =>
        {
            CreateAvatar();

            // モーション再生ボタン生成.
            for( int i = 0; i < animationList.Count; i++ ) {

                // ボタン生成.
                GameObject button = GameObject.Instantiate( buttonTemplate );
                // Each clone is bound to one motion name and passes that name back through
                // OnPlayAnimation when clicked.
                AvatarAnimationPlayButtom buttonInstance = button.GetComponent<AvatarAnimationPlayButtom>();
                buttonInstance.Prepare( animationList[i], OnPlayAnimation );
                buttonInstance.transform.SetParent( buttonParent );
                buttonInstance.transform.SetLocalScale( 1f, 1f, 1f );
                UtilComponent.SetActive( buttonInstance, true );
            }

            // テンプレートは非アクティブ.
            UtilComponent.SetActive( buttonTemplate, false );
            ViewDidAppear();
        }, true);
    }

    /// <summary>
    /// Switching loop off returns the avatar to the neutral pose at once; switching it on changes
    /// nothing until the next motion is played.
    /// </summary>
    public void OnLoopPlayToggleValueChange()
    {
        if (!loopPlayToggle.isOn)
        {
            SetNeutral();
        }
    }

    /// <summary>
    /// アバターイニシャライズボタン.
    /// </summary>
    public void OnAvatarInitialize()
    {
        // Rebuilds the model from scratch with the current costumeId, which also drops any motion
        // that is playing.
        CreateAvatar();
    }

    /// <summary>
    /// アバター選択ボタン.
    /// </summary>
    public void OnAvatarSelect() {

        // モーダルを表示.
        AvatarSelectModalDisplayOption option = new AvatarSelectModalDisplayOption( ( int costumeId ) =>
        {
            // 着用コスチュームIDを更新
            this.costumeId = costumeId;

            // 新しく選択したIDでリソースをセットアップ.
            RoomResourcesPreload.instance.SetAvatar(
                       costumeId,
            () =>
            {
                CreateAvatar();
            }, true);
        });
        // The callback stores the chosen ID in costumeId before loading, so later rebuilds through
        // the initialize button keep the new costume.
        AppMgrs.scene.ShowModal( option );
    }

    /// <summary>
    /// アバターアニメーション再生.
    /// </summary>
    public void OnPlayAnimation(string animationName)
    {

        // モデルに再生アニメをセット.
        string clipName = "lf_" + animationName;
        // The clip is looked up with the motion name as the first key and "lf_" plus that name as
        // the clip name, e.g. "walk" gives "lf_walk".
        UnityEngine.AnimationClip clip = RoomResourcesCache.instance.Get<UnityEngine.AnimationClip>(animationName, clipName);

        AvatarAnimationUnit unit = new AvatarAnimationUnit();
        unit.clip = clip;
        unit.isLoop = loopPlayToggle.isOn;
        unit.isPlayImmediate = immediatePlayToggle.isOn;

        // Looping motions get no end callback, while one-shot motions return to neutral when they
        // finish.
        if (!unit.isLoop)
        {
            // ループしないモーションの場合は終了時のコールバックを登録しておく
            unit.onAnimationEnded = () =>
            {
                SetNeutral();
            };
        }

        // Relies on CreateAvatar having already created avatarModel.
        avatarModel.SetAnimation(unit);
    }


    void SetNeutral()
    {
        avatarModel.SetAnimation(new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL));
    }


    /// <summary>
    /// アバター作成.
    /// </summary>
    void CreateAvatar()
    {
        // 既存のアバターモデルを破棄し、親の下に生成し直す
        if (avatarModel != null)
        {
            // Any previous model is destroyed first so only one avatar sits under avatarParent.
            UtilComponent.DestroyObj(avatarModel.gameObject);
        }
        avatarModel = PrefabBehaviour.Load<AvatarModelRoot>("Prefabs/Parts/Avatar/AvatarModelRoot", avatarParent, true, null);

        // アバターモデルの使用登録.
        avatarModel.Show(null);

        // アバターモデルの初期化
        avatarModel.Prepare(costumeId, null);

        // The UI layer, the modal sorting layer and draw order 41 place the model in the modal's
        // rendering; x and y are scaled to 1.2 while z stays 1.
        UtilComponent.SetLayer(avatarModel.gameObject, DEFINE_APP.LAYERS.UI);
        avatarModel.SetSortingLayer(DEFINE_APP.SORTING_LAYERS.Modal.ToString());
        avatarModel.SetDrawOrder(41);
        avatarModel.transform.SetLocalScale(1.2f, 1.2f, 1.0f);

        // 立ち絵に指定
        SetNeutral();

        // The four directions are set one after another, ending on LEFT_FRONT.
        avatarModel.SetDirection(DIRECTION.RIGHT_FRONT);
        avatarModel.SetDirection(DIRECTION.LEFT_BACK);
        avatarModel.SetDirection(DIRECTION.RIGHT_BACK);
        avatarModel.SetDirection(DIRECTION.LEFT_FRONT);


    }
}
