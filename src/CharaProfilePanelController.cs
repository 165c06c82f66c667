/*
 * Drives a character profile panel with two tabs: a profile page and a cocktail recipe page, both
 * filled from the character's master data. During preparation it asks the voice manager for one
 * voice entry per profile item, plus the cue names to download. On instantiation it loads a shared
 * character panel once, writes the labels, and shows each item's play icon or lock icon depending
 * on whether that voice is unlocked. Tapping an item either plays its voice, switching its sprites
 * to a playing state until the play callback resets them, or opens a modal describing how to
 * unlock it. Both dictionaries are keyed by the same seven action-type strings.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CharaProfilePanelController : PanelController
{
    [SerializeField]
    private ButtonComponent btnProfile;
    [SerializeField]
    private GameObject objProfileTab;
    [SerializeField]
    private GameObject objProfileContent;
    [SerializeField]
    private ButtonComponent btnRecipe;
    [SerializeField]
    private GameObject objRecipeTab;
    [SerializeField]
    private GameObject objRecipeContent;
    [SerializeField]
    private GameImageView imageViewCharaCocktail;
    [SerializeField]
    private UnityEngine.UI.Text txtHeight;
    [SerializeField]
    private UnityEngine.UI.Text txtWeight;
    [SerializeField]
    private UnityEngine.UI.Text txtBirthDay;
    [SerializeField]
    private UnityEngine.UI.Text txtProfession;
    [SerializeField]
    private UnityEngine.UI.Text txtDislike;
    [SerializeField]
    private UnityEngine.UI.Text txtLike;
    [SerializeField]
    private UnityEngine.UI.Text txtSpeciality;
    [SerializeField]
    private UnityEngine.UI.Text txtHobby;
    [SerializeField]
    private UnityEngine.UI.Text txtCV;
    [SerializeField]
    private UnityEngine.UI.Text txtFlavor;
    [SerializeField]
    private SpriteAtlasUV spHeight;
    [SerializeField]
    private SpriteAtlasUV spWeight;
    [SerializeField]
    private SpriteAtlasUV spProfession;
    [SerializeField]
    private SpriteAtlasUV spDislike;
    [SerializeField]
    private SpriteAtlasUV spLike;
    [SerializeField]
    private SpriteAtlasUV spSpeciality;
    [SerializeField]
    private SpriteAtlasUV spHobby;
    [SerializeField]
    private SpriteAtlasUV spHeightBase;
    [SerializeField]
    private SpriteAtlasUV spWeightBase;
    [SerializeField]
    private SpriteAtlasUV spProfessionBase;
    [SerializeField]
    private SpriteAtlasUV spDislikeBase;
    [SerializeField]
    private SpriteAtlasUV spLikeBase;
    [SerializeField]
    private SpriteAtlasUV spSpecialityBase;
    [SerializeField]
    private SpriteAtlasUV spHobbyBase;
    [SerializeField]
    private SpriteAtlasUV spHeightLock;
    [SerializeField]
    private SpriteAtlasUV spWeightLock;
    [SerializeField]
    private SpriteAtlasUV spProfessionLock;
    [SerializeField]
    private SpriteAtlasUV spDislikeLock;
    [SerializeField]
    private SpriteAtlasUV spLikeLock;
    [SerializeField]
    private SpriteAtlasUV spSpecialityLock;
    [SerializeField]
    private SpriteAtlasUV spHobbyLock;
    [SerializeField]
    private ButtonComponent btnHeight;
    [SerializeField]
    private ButtonComponent btnWeight;
    [SerializeField]
    private ButtonComponent btnProfession;
    [SerializeField]
    private ButtonComponent btnDislike;
    [SerializeField]
    private ButtonComponent btnLike;
    [SerializeField]
    private ButtonComponent btnSpeciality;
    [SerializeField]
    private ButtonComponent btnHobby;
    [SerializeField]
    private UnityEngine.UI.Text txtBase;
    [SerializeField]
    private UnityEngine.UI.Text txtCockTailType;
    [SerializeField]
    private UnityEngine.UI.Text txtColumn;

    /// <summary>
    /// Set in ViewActionPrep from the display option and read by every later step; mstCharaData is
    /// copied from it in ViewActionInstantiate.
    /// </summary>
    private UserCharaData userCharaData = null;
    private MstCharaData mstCharaData = null;

    /// <summary>
    /// Created lazily by SetCharaImageData and kept for the panel's lifetime, so showing the panel
    /// again reuses it; the appear and disappear hooks dereference it directly.
    /// </summary>
    private CharaPanelComponent charaPanel = null;

    /// <summary>
    /// Filled by the voice manager in ViewActionPrep and keyed by the ACTION_TYPE strings; each
    /// entry supplies isOpen, the cue to play and the unlock data for the lock modal.
    /// SetProfileData and SetVoicePlaySprite index all seven keys directly, so a missing key throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, UserCharaVoiceData> charaProfileVoiceDic = new Dictionary<string, UserCharaVoiceData>();
    /// <summary>
    /// Pairs the icon sprite and its background sprite for one profile item, so SetVoicePlaySprite
    /// can switch both together.
    /// </summary>
    private class CharaProfileSpriteAtlas
    {
        public CharaProfileSpriteAtlas(SpriteAtlasUV sprIcon, SpriteAtlasUV sprBase)
        {
            this.sprIcon = sprIcon;
            this.sprBase = sprBase;
        }
        public SpriteAtlasUV sprIcon { get; }
        public SpriteAtlasUV sprBase { get; }
    }
    /// <summary>
    /// Built once in Awake; its keys match charaProfileVoiceDic, so the loop in SetVoicePlaySprite
    /// can look up each item's unlock state by the same key.
    /// </summary>
    private Dictionary<string, CharaProfileSpriteAtlas> charaProfileSpriteAtlasDic = new Dictionary<string, CharaProfileSpriteAtlas>();

    private const string ACTION_TYPE_HEIGHT = "height";
    private const string ACTION_TYPE_WEIGHT = "weight";
    private const string ACTION_TYPE_PROFESSION = "profession";
    private const string ACTION_TYPE_HOBBY = "hobby";
    private const string ACTION_TYPE_LIKE = "like";
    private const string ACTION_TYPE_DISLIKE = "dislike";
    private const string ACTION_TYPE_SPECIALITY = "speciality";

    /// <summary>
    /// Sprite names inside the atlas: the ON pair marks the item whose voice is playing, the OFF
    /// pair an unlocked idle item, and GRAYOUT the base of a locked item.
    /// </summary>
    private const string ATLAS_VOICE_ON = "list_icon_play";
    private const string ATLAS_VOICE_OFF = "list_icon_chara_voice";
    private const string ATLAS_VOICE_BASE_ON = "chara_profile_base_on";
    private const string ATLAS_VOICE_BASE_OFF = "chara_profile_base_off";
    private const string ATLAS_VOICE_BASE_GRAYOUT = "chara_profile_base_grayout";

    /// <summary>
    /// Placeholder shown in place of text that is still locked.
    /// </summary>
    private const string QUESTION = "？？？";

    public override void Awake()
    {
        if (btnProfile != null)
        {
            btnProfile.BtnInit(OnProfileButton, ButtonComponent.Trigger.OnClick);
        }
        if (btnRecipe != null)
        {
            btnRecipe.BtnInit(OnRecipeButton, ButtonComponent.Trigger.OnClick);
        }
        // Dictionary.Add throws on a duplicate key, so this registration must run only once per
        // instance.
        charaProfileSpriteAtlasDic.Add(ACTION_TYPE_HEIGHT, new CharaProfileSpriteAtlas(spHeight, spHeightBase));
        charaProfileSpriteAtlasDic.Add(ACTION_TYPE_WEIGHT, new CharaProfileSpriteAtlas(spWeight, spWeightBase));
        charaProfileSpriteAtlasDic.Add(ACTION_TYPE_PROFESSION, new CharaProfileSpriteAtlas(spProfession, spProfessionBase));
        charaProfileSpriteAtlasDic.Add(ACTION_TYPE_HOBBY, new CharaProfileSpriteAtlas(spHobby, spHobbyBase));
        charaProfileSpriteAtlasDic.Add(ACTION_TYPE_LIKE, new CharaProfileSpriteAtlas(spLike, spLikeBase));
        charaProfileSpriteAtlasDic.Add(ACTION_TYPE_DISLIKE, new CharaProfileSpriteAtlas(spDislike, spDislikeBase));
        charaProfileSpriteAtlasDic.Add(ACTION_TYPE_SPECIALITY, new CharaProfileSpriteAtlas(spSpeciality, spSpecialityBase));
        base.Awake();
    }

    protected override void ViewActionWillAppear()
    {
        base.ViewActionWillAppear();
        // charaPanel is created during instantiation in SetCharaImageData, so this call needs
        // instantiation to have happened already.
        charaPanel.ShowIn(GetOption<CharaProfilePanelDisplayOption>().prepCharaPanelViewInfo);
    }
    protected override void ViewActionWillDisappear()
    {
        charaPanel.ShowOut(GetOption<CharaProfilePanelDisplayOption>().prepCharaPanelViewInfo);
        base.ViewActionWillDisappear();
    }
    protected override void ViewActionPrep()
    {
        // When the panel is already displayed, the voice lookup and download registration are
        // skipped, and the earlier userCharaData and dictionary are kept.
        if (displayed)
        {
            base.ViewActionPrep();
            return;
        }
        List<string> cueList = new List<string>();
        userCharaData = GetOption<CharaProfilePanelDisplayOption>().userCharaData;
        // Fills cueList with the cue names to fetch and charaProfileVoiceDic with one entry per
        // profile item; both are passed by ref, so the manager may replace either object.
        AppVoiceManager.instance.GetCharaProfileVoice(userCharaData.charaId, ref cueList, ref charaProfileVoiceDic);
        // Registers the cues for download with a temporary binding before the base class
        // continues, so the voices are available when a button plays them.
        preDownLoad.AddAcb(cueList.ToArray(), AppCriAtom.BIND_TYPE.TEMP);
        base.ViewActionPrep();
    }
    protected override void ViewActionInstantiate()
    {
        if (displayed)
        {
            base.ViewActionInstantiate();
            return;
        }
        // userCharaData was assigned in ViewActionPrep, so this step relies on preparation having
        // run first.
        mstCharaData = userCharaData.mstCharaData;

        SetCharaImageData();
        SetProfileData();

        // The panel always opens on the profile tab.
        SetActiveDescription(true);
        base.ViewActionInstantiate();
    }

    private void SetCharaImageData()
    {
        // Loads the shared character panel prefab only on the first call, parents it to this
        // panel, and initialises its phrases for this character.
        if(charaPanel == null)
        {
            charaPanel =  PrefabBehaviour.Load<CharaPanelComponent>("Prefabs/Parts/Common/CharaPanelComponent", this.transform);
            charaPanel.InitCharaPhrase(userCharaData.charaId);
        }
    }

    /// <summary>
    /// Writes every label and sets each voice item's visuals from its isOpen flag: an unlocked item
    /// shows its icon with the OFF base, and a locked one shows its lock sprite with the GRAYOUT
    /// base. Height, weight, birthday, voice actor, flavor text and the recipe fields are shown
    /// whether or not the matching voice is unlocked. Hobby, dislike, like and speciality show
    /// QUESTION while locked.
    /// </summary>
    private void SetProfileData()
    {
        imageViewCharaCocktail.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_COCKTAIL, userCharaData.charaId);

        UtilComponent.SetLabel(txtHeight, mstCharaData.height);
        bool isOpen = charaProfileVoiceDic[ACTION_TYPE_HEIGHT].isOpen;
        UtilComponent.SetActive(spHeight, isOpen);
        UtilComponent.SetActive(spHeightLock, !isOpen);
        UtilComponent.SetSpriteAtlasUV(spHeightBase, isOpen ? ATLAS_VOICE_BASE_OFF : ATLAS_VOICE_BASE_GRAYOUT);
        // Each voice button only passes its action type to VoicePlay, which decides between
        // playing the voice and showing the unlock modal.
        btnHeight.BtnInit(OnHeightVoiceButton, ButtonComponent.Trigger.OnClick);

        UtilComponent.SetLabel(txtWeight, mstCharaData.weight);
        isOpen = charaProfileVoiceDic[ACTION_TYPE_WEIGHT].isOpen;
        UtilComponent.SetActive(spWeight, isOpen);
        UtilComponent.SetActive(spWeightLock, !isOpen);
        UtilComponent.SetSpriteAtlasUV(spWeightBase, isOpen ? ATLAS_VOICE_BASE_OFF : ATLAS_VOICE_BASE_GRAYOUT);
        btnWeight.BtnInit(OnWeightVoiceButton, ButtonComponent.Trigger.OnClick);

        isOpen = charaProfileVoiceDic[ACTION_TYPE_HOBBY].isOpen;
        UtilComponent.SetLabel(txtHobby, isOpen ? mstCharaData.hobby : QUESTION);
        UtilComponent.SetActive(spHobby, isOpen);
        UtilComponent.SetActive(spHobbyLock, !isOpen);
        UtilComponent.SetSpriteAtlasUV(spHobbyBase, isOpen ? ATLAS_VOICE_BASE_OFF : ATLAS_VOICE_BASE_GRAYOUT);
        btnHobby.BtnInit(OnHobbyVoiceButton, ButtonComponent.Trigger.OnClick);

        UtilComponent.SetLabel(txtBirthDay, mstCharaData.birthday);
        // Profession text depends on the character id, not on the voice lock: character id 6
        // always shows QUESTION and every other character shows daytimeWork, while the profession
        // icon below still follows isOpen.
        if (mstCharaData.charaId != 6)
        {
            UtilComponent.SetLabel(txtProfession, mstCharaData.daytimeWork);
        }
        else
        {
            UtilComponent.SetLabel(txtProfession, QUESTION);
        }
        isOpen = charaProfileVoiceDic[ACTION_TYPE_PROFESSION].isOpen;
        UtilComponent.SetActive(spProfession, isOpen);
        UtilComponent.SetActive(spProfessionLock, !isOpen);
        UtilComponent.SetSpriteAtlasUV(spProfessionBase, isOpen ? ATLAS_VOICE_BASE_OFF : ATLAS_VOICE_BASE_GRAYOUT);
        btnProfession.BtnInit(OnProfessionVoiceButton, ButtonComponent.Trigger.OnClick);

        isOpen = charaProfileVoiceDic[ACTION_TYPE_DISLIKE].isOpen;
        UtilComponent.SetLabel(txtDislike, isOpen ? mstCharaData.dislike : QUESTION);
        UtilComponent.SetActive(spDislike, isOpen);
        UtilComponent.SetActive(spDislikeLock, !isOpen);
        UtilComponent.SetSpriteAtlasUV(spDislikeBase, isOpen ? ATLAS_VOICE_BASE_OFF : ATLAS_VOICE_BASE_GRAYOUT);
        btnDislike.BtnInit(OnDislikeVoiceButton, ButtonComponent.Trigger.OnClick);

        isOpen = charaProfileVoiceDic[ACTION_TYPE_LIKE].isOpen;
        UtilComponent.SetLabel(txtLike, isOpen ? mstCharaData.like : QUESTION);
        UtilComponent.SetActive(spLike, isOpen);
        UtilComponent.SetActive(spLikeLock, !isOpen);
        UtilComponent.SetSpriteAtlasUV(spLikeBase, isOpen ? ATLAS_VOICE_BASE_OFF : ATLAS_VOICE_BASE_GRAYOUT);
        btnLike.BtnInit(OnLikeVoiceButton, ButtonComponent.Trigger.OnClick);

        isOpen = charaProfileVoiceDic[ACTION_TYPE_SPECIALITY].isOpen;
        UtilComponent.SetLabel(txtSpeciality, isOpen ? mstCharaData.speciality : QUESTION);
        UtilComponent.SetActive(spSpeciality, isOpen);
        UtilComponent.SetActive(spSpecialityLock, !isOpen);
        UtilComponent.SetSpriteAtlasUV(spSpecialityBase, isOpen ? ATLAS_VOICE_BASE_OFF : ATLAS_VOICE_BASE_GRAYOUT);
        btnSpeciality.BtnInit(OnSpecialityVoiceButton, ButtonComponent.Trigger.OnClick);

        UtilComponent.SetLabel(txtCV, mstCharaData.voiceActor);
        UtilComponent.SetLabel(txtFlavor, mstCharaData.profileText);

        // Recipe tab fields, shown without any lock check.
        UtilComponent.SetLabel(txtCockTailType, mstCharaData.cocktailType);
        UtilComponent.SetLabel(txtBase, mstCharaData.baseCocktail);
        UtilComponent.SetLabel(txtColumn, mstCharaData.columnCocktail);
    }

    /// <summary>
    /// Switches the clicked item to the playing sprites or back to idle, and resets every other
    /// unlocked item to idle. A stop call acts only if this item still shows both ON sprites.
    /// Example: play height, then weight before height ends. The weight start resets height to OFF,
    /// so when height's callback later calls this with false, the condition fails and weight keeps
    /// its playing display.
    /// </summary>
    private void SetVoicePlaySprite(bool isPlay, string actionType)
    {
        if (isPlay || (charaProfileSpriteAtlasDic[actionType].sprIcon.spriteName.Equals(ATLAS_VOICE_ON) && charaProfileSpriteAtlasDic[actionType].sprBase.spriteName.Equals(ATLAS_VOICE_BASE_ON)))
        {
            foreach (var item in charaProfileSpriteAtlasDic)
            {
                if (item.Key.Equals(actionType))
                {
                    UtilComponent.SetSpriteAtlasUV(item.Value.sprIcon, isPlay ? ATLAS_VOICE_ON : ATLAS_VOICE_OFF);
                    UtilComponent.SetSpriteAtlasUV(item.Value.sprBase, isPlay ? ATLAS_VOICE_BASE_ON : ATLAS_VOICE_BASE_OFF);
                }
                else
                {
                    // Locked items are skipped so that their GRAYOUT base is not overwritten with
                    // the OFF base.
                    if (charaProfileVoiceDic[item.Key].isOpen)
                    {
                        UtilComponent.SetSpriteAtlasUV(item.Value.sprIcon, ATLAS_VOICE_OFF);
                        UtilComponent.SetSpriteAtlasUV(item.Value.sprBase, ATLAS_VOICE_BASE_OFF);
                    }
                }
            }
        }
    }

    private void OnHeightVoiceButton()
    {
        VoicePlay(ACTION_TYPE_HEIGHT);
    }
    private void OnWeightVoiceButton()
    {
        VoicePlay(ACTION_TYPE_WEIGHT);
    }
    private void OnProfessionVoiceButton()
    {
        VoicePlay(ACTION_TYPE_PROFESSION);
    }
    private void OnDislikeVoiceButton()
    {
        VoicePlay(ACTION_TYPE_DISLIKE);
    }
    private void OnLikeVoiceButton()
    {
        VoicePlay(ACTION_TYPE_LIKE);
    }
    private void OnSpecialityVoiceButton()
    {
        VoicePlay(ACTION_TYPE_SPECIALITY);
    }
    private void OnHobbyVoiceButton()
    {
        VoicePlay(ACTION_TYPE_HOBBY);
    }

    /// <summary>
    /// For an unlocked item, it shows the playing state first, then plays the cue with the panel
    /// cache type; the completion callback restores the idle sprites through
    /// SetVoicePlaySprite(false). For a locked item, it opens the unlock info modal built from the
    /// entry's unlock data instead of playing.
    /// </summary>
    private void VoicePlay(string key)
    {
        if (charaProfileVoiceDic[key].isOpen)
        {
            SetVoicePlaySprite(true, key);
            AppMgrs.audio.PlayVoice(charaProfileVoiceDic[key].mstCharaVoiceData.cueName, () => SetVoicePlaySprite(false, key), Cache.CACHE_TYPE.PANEL);
        }
        else
        {
            UnlockInfoLockModalDisplayOption lockModalDisplayOption = new UnlockInfoLockModalDisplayOption("Prefabs/Modal/Common/UnlockInfoLockModal", charaProfileVoiceDic[key].mstUnlock);
            AppMgrs.scene.ShowModal(lockModalDisplayOption);
        }
    }

    private void OnProfileButton()
    {
        SetActiveDescription(true);
    }

    private void OnRecipeButton()
    {
        SetActiveDescription(false);
    }

    /// <summary>
    /// Shows either the profile tab and its content or the recipe tab and its content, never both
    /// at once.
    /// </summary>
    private void SetActiveDescription(bool isProfile)
    {
        UtilComponent.SetActive(objProfileTab, isProfile);
        UtilComponent.SetActive(objProfileContent, isProfile);
        UtilComponent.SetActive(objRecipeTab, !isProfile);
        UtilComponent.SetActive(objRecipeContent, !isProfile);
    }
}
