/*
 * Shows one story character on screen. Init loads the actor's asset bundle for a face sprite atlas
 * and downloads the body image for an actor id and pose id. The body is drawn through a custom
 * shader material: overlap slots 1 and 2 receive eye and mouth sprites from two face animations,
 * and "Prev" slots can hold the previous body and face so a pose or face change can show the old
 * frame. Fades in and out run through one shared DOTween sequence, and each new show, hide or
 * change kills the running one. Scene commands drive shadow, colour filter, scale, horizontal
 * move, balloon and hide.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Lanbeno;
using UnityEngine.UI;
using Lanbeno.Component;

public class AdvActorCharaDataView : BaseDataView
{
    /// <summary>
    /// Current actor id. UpdateActorChara compares incoming scene data against this and the pose
    /// and face fields before overwriting them, to choose between a full reload, a pose swap or a
    /// face reset.
    /// </summary>
    private int charaActorId;

    private int charaActorPoseId;

    public int positionType;

    private int charaFaceType;

    [SerializeField]
    private GameImageView imageViewBody;

    [SerializeField]
    private RawImage charaSprite;

    [SerializeField]
    private RawImage charaShadowSprite;

    [SerializeField]
    private Texture2D texSpacer;

    [SerializeField]
    private Transform parentBallon;

    [SerializeField]
    private BallonMotion ballon;

    /// <summary>
    /// Set just before the object is destroyed at the end of a destroy fade. UpdateActorChara
    /// treats it like a face change and rebuilds the face animation.
    /// </summary>
    private bool isTextureDestory;

    private SpriteAtlas faceDiffSpriteAtlas;

    public GameObject ScaleTarget;

    [SerializeField]
    public CharaFaceAnimation eyeAnimation;

    public CharaFaceAnimation mouthAnimation;

    /// <summary>
    /// Last body texture loaded. SetActorShader uses its size as the base for placing face sprites,
    /// and SetPrevTexture copies it into _PrevTex.
    /// </summary>
    private Texture2D actorTexture;

    private Material _actorMaterial;

    private static Color COLOR_ACTIVE = new Color(1f, 1f, 1f);

    /// <summary>
    /// Multiplies the base colour of a character who is not talking, scaling RGB to 60%.
    /// </summary>
    private static Color COLOR_UNACTIVE = new Color(0.6f, 0.6f, 0.6f);

    /// <summary>
    /// The only fade sequence. InitSequenceActorFade kills it before building a new one, and a
    /// killed DOTween sequence does not run its OnComplete, so only the newest show, hide or change
    /// reports completion.
    /// </summary>
    private Sequence sequenceActorFade;

    public const float HIDE_SPEED_DEFAULT = 0.2f;

    public const float SHOW_SPEED_DEFAULT = 0.5f;

    public bool isShadow { get; set; }

    public bool isFilter { get; set; }

    public Color filterColor { get; set; }

    public AdvCommand command { get; private set; }

    public AdvMenuButtonComponent advMenuBtn { get; private set; }

    /// <summary>
    /// Forwards to command. With no command it reads false and drops writes.
    /// </summary>
    private bool isDoing
    {
        get
        {
            if (command == null)
            {
                return false;
            }
            return command.isDoing;
        }
        set
        {
            if (!(command == null))
            {
                command.isDoing = value;
            }
        }
    }

    /// <summary>
    /// Created on first access. The three Prev slots start on the spacer texture, so the shader has
    /// no previous frame to show.
    /// </summary>
    private Material actorMaterial
    {
        get
        {
            if (_actorMaterial == null)
            {
                Shader shader = Shader.Find("Custom/ActorCharaShader");
                _actorMaterial = new Material(shader);
                _actorMaterial.SetTexture("_PrevTex", texSpacer);
                _actorMaterial.SetTexture("_PrevOverlapTex1", texSpacer);
                _actorMaterial.SetTexture("_PrevOverlapTex2", texSpacer);
            }
            return _actorMaterial;
        }
    }

    /// <summary>
    /// Queues downloads for the character's default actor and pose.
    /// </summary>
    public static void AddResourceDownload(ResourceDownLoad dl, MstCharaData mstChara)
    {
        AddResourceDownload(dl, mstChara.defaultCharaActorId, mstChara.defaultCharaActorPoseId);
    }

    /// <summary>
    /// Queues the actor's bundle directory and body image, built with the same formats that
    /// SetUpActorImage and SetCharaImage later load from.
    /// </summary>
    public static void AddResourceDownload(ResourceDownLoad dl, int charaActorId, int charaActorPoseId)
    {
        string assetDir = string.Format(DEFINE_APP.FILE.FORMAT_ASSET_ACTOR, charaActorId);
        dl.AddUnityAsset(assetDir);
        string fileName_actor = string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[DEFINE_APP.FILE.IMAGE_TYPE.STORY_ACTOR_CHARACTER], charaActorId, charaActorPoseId);
        dl.AddImage(fileName_actor);
    }

    /// <summary>
    /// Stores command and menu button before the common setup. CommandScale and CommandMove read
    /// advMenuBtn.isSkip, so they depend on this overload.
    /// </summary>
    public void Init(MstEpisodeSceneData mScene, AdvCommand command, AdvMenuButtonComponent advMenuBtn, Action viewEndCallback = null, float speed = 0.5f)
    {
        this.command = command;
        this.advMenuBtn = advMenuBtn;
        Init(mScene, viewEndCallback, speed);
    }

    /// <summary>
    /// Zeroes alpha so the fade-in after loading starts from transparent.
    /// </summary>
    public void Init(MstEpisodeSceneData mScene, Action viewEndCallback = null, float speed = 0.5f)
    {
        UtilComponent.SetGraphicAlpha(charaSprite, 0f);
        positionType = mScene.positionType;
        charaFaceType = mScene.faceType;
        Init(mScene.charaActorId, mScene.charaActorPoseId, viewEndCallback, speed);
    }

    public void InitChara(MstCharaData mstChara, Action viewEndCallback = null, int charaFaceType = 1)
    {
        InitChara(mstChara.defaultCharaActorId, mstChara.defaultCharaActorPoseId, viewEndCallback, charaFaceType);
    }

    /// <summary>
    /// Wraps the callback so the eye animation plays before the caller's callback. SetUpActorImage
    /// calls it on a failed load as well as a successful one.
    /// </summary>
    public void InitChara(int charaActorId, int charaActorPoseId, Action viewEndCallback = null, int charaFaceType = 1)
    {
        this.charaFaceType = charaFaceType;
        Init(charaActorId, charaActorPoseId, delegate
        {
            eyeAnimation.Play();
            viewEndCallback?.Invoke();
        });
    }

    /// <summary>
    /// Does nothing for an empty cue or while any voice is playing. The mouth animates until the
    /// voice's completion callback stops it.
    /// </summary>
    public void PlayVoice(string cueName)
    {
        if (string.IsNullOrEmpty(cueName) || AppMgrs.audio.sourceVoice.isPlaying)
        {
            return;
        }
        mouthAnimation.Play();
        AppMgrs.audio.PlayVoice(cueName, delegate
        {
            mouthAnimation.Stop();
        }, Cache.CACHE_TYPE.PANEL);
    }

    /// <summary>
    /// Hides the balloon parent and stores the ids before loading starts.
    /// </summary>
    private void Init(int charaActorId, int charaActorPoseId = 1, Action cb = null, float speed = 0.5f)
    {
        UtilComponent.SetActive(parentBallon, false);
        this.charaActorId = charaActorId;
        this.charaActorPoseId = charaActorPoseId;
        SetUpActorImage(cb, speed);
    }

    /// <summary>
    /// Hides the body and face parts, loads the "diffAtlas" object from the actor's bundle, and
    /// then fetches the body image. Only on success does it store the atlas (null and an error log
    /// if the bundle had none), rebuild the face animation, attach the material and fade in. The
    /// Prev slots are reset and cb runs in both cases.
    /// </summary>
    private void SetUpActorImage(Action cb = null, float speed = 0.5f)
    {
        string assetDir = string.Format(DEFINE_APP.FILE.FORMAT_ASSET_ACTOR, charaActorId);
        ResetFaceAnimationPart(true, true);
        UtilComponent.SetActive(charaSprite, false);
        FaceSetActive(false);
        AppMgrs.assetBundle.Load<UnityEngine.Object>(assetDir, new string[1]
        {
            "diffAtlas"
        }, delegate (Dictionary<string, UnityEngine.Object> result)
        {
            SetCharaImage(charaActorId, charaActorPoseId, delegate (bool _isSuccess)
            {
                ResetResetTexture();
                if (_isSuccess)
                {
                    if (result.ContainsKey("diffAtlas"))
                    {
                        faceDiffSpriteAtlas = (result["diffAtlas"] as GameObject).GetComponent<SpriteAtlas>();
                    }
                    else
                    {
                        faceDiffSpriteAtlas = null;
                        UnityEngine.Debug.LogError("no diffAtlas");
                    }
                    InitFaceAnimation();
                    charaSprite.material = actorMaterial;
                    UtilComponent.SetActive(charaSprite, true);
                    ActorShow(null, speed);
                }
                cb?.Invoke();
            });
        }, null, false, Cache.CACHE_TYPE.PANEL);
    }

    /// <summary>
    /// Compares the scene against the current state before overwriting it. Example: same actor and
    /// face, pose 1 to 2: isPoseChanged is true and isFaceReset is false (unless isTextureDestory
    /// is set). The current textures are copied into the Prev slots, alpha drops to 0, the new
    /// image is requested, and ActorShow fades back in. A different actor returns early into
    /// ActorChange, which fades out and reloads everything.
    /// </summary>
    public void UpdateActorChara(MstEpisodeSceneData mScene, Action viewEndCallback = null)
    {
        bool isActorChanged = charaActorId != mScene.charaActorId;
        bool isPoseChanged = charaActorPoseId != mScene.charaActorPoseId;
        bool isFaceChanged = charaFaceType != mScene.faceType;
        positionType = mScene.positionType;
        charaFaceType = mScene.faceType;
        charaActorId = mScene.charaActorId;
        charaActorPoseId = mScene.charaActorPoseId;
        if (isActorChanged)
        {
            ActorChange(viewEndCallback);
            return;
        }
        bool isFaceReset = isFaceChanged || isTextureDestory;
        if (isPoseChanged || isFaceReset)
        {
            // The snapshot is taken only when a body texture exists. The show fade below clears
            // the Prev slots again when it finishes.
            if (actorTexture != null)
            {
                UtilComponent.SetGraphicAlpha(charaSprite, 0f);
                SetPrevTexture();
            }
            if (isFaceReset)
            {
                ResetFaceAnimationPart();
                InitFaceAnimation();
            }
            // The image request has no callback, so ActorShow starts before the new texture
            // arrives.
            if (isPoseChanged)
            {
                SetCharaImage(charaActorId, charaActorPoseId);
            }
        }
        ActorShow(viewEndCallback);
    }

    /// <summary>
    /// Points all three Prev slots back at the spacer texture, which ends any previous-frame
    /// drawing.
    /// </summary>
    private void ResetResetTexture()
    {
        actorMaterial.SetTexture("_PrevTex", texSpacer);
        actorMaterial.SetTexture("_PrevOverlapTex1", texSpacer);
        actorMaterial.SetTexture("_PrevOverlapTex2", texSpacer);
    }

    /// <summary>
    /// Copies the body and both overlap slots, with their scale, offset and rect, so the old face
    /// stays aligned with the old body in the Prev slots.
    /// </summary>
    private void SetPrevTexture()
    {
        actorMaterial.SetTexture("_PrevTex", actorTexture);
        actorMaterial.SetTexture("_PrevOverlapTex1", actorMaterial.GetTexture("_OverlapTex1"));
        actorMaterial.SetTextureScale("_PrevOverlapTex1", actorMaterial.GetTextureScale("_OverlapTex1"));
        actorMaterial.SetTextureOffset("_PrevOverlapTex1", actorMaterial.GetTextureOffset("_OverlapTex1"));
        actorMaterial.SetVector("_PrevOverlapTex1Rect", actorMaterial.GetVector("_OverlapTex1Rect"));
        actorMaterial.SetTexture("_PrevOverlapTex2", actorMaterial.GetTexture("_OverlapTex2"));
        actorMaterial.SetTextureScale("_PrevOverlapTex2", actorMaterial.GetTextureScale("_OverlapTex2"));
        actorMaterial.SetTextureOffset("_PrevOverlapTex2", actorMaterial.GetTextureOffset("_OverlapTex2"));
        actorMaterial.SetVector("_PrevOverlapTex2Rect", actorMaterial.GetVector("_OverlapTex2Rect"));
    }

    /// <summary>
    /// Both animations get the current atlas, actor id and face type, and draw through SetEye and
    /// SetMouth into overlap slots 1 and 2.
    /// </summary>
    private void InitFaceAnimation(Action mouthCallback = null)
    {
        eyeAnimation.Init(SetEye, faceDiffSpriteAtlas, charaActorId, charaFaceType);
        mouthAnimation.Init(SetMouth, faceDiffSpriteAtlas, charaActorId, charaFaceType, mouthCallback);
    }

    private void SetEye(Sprite sprite)
    {
        SetActorShader(actorMaterial, "_OverlapTex1", "_OverlapTex1Rect", sprite, actorTexture);
    }

    private void SetMouth(Sprite sprite)
    {
        SetActorShader(actorMaterial, "_OverlapTex2", "_OverlapTex2Rect", sprite, actorTexture);
    }

    private void FaceSetActive(bool isActive = true)
    {
        eyeAnimation.SetActive(isActive);
        mouthAnimation.SetActive(isActive);
    }

    /// <summary>
    /// Stops and clears the part lists. SetUpActorImage clears both before loading a new actor.
    /// </summary>
    public void ResetFaceAnimationPart(bool isEye = true, bool isMouth = true)
    {
        if (isEye)
        {
            eyeAnimation.Stop();
            eyeAnimation.ResetPartList();
        }
        if (isMouth)
        {
            mouthAnimation.Stop();
            mouthAnimation.ResetPartList();
        }
    }

    /// <summary>
    /// Ids of 0 or less return without calling cb, so callers waiting on it, including
    /// SetUpActorImage's callback chain, are not called.
    /// </summary>
    private void SetCharaImage(int charaActorId, int charaActorPoseId, Action<bool> cb = null)
    {
        if (charaActorId <= 0)
        {
            return;
        }
        string fileName = string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[DEFINE_APP.FILE.IMAGE_TYPE.STORY_ACTOR_CHARACTER], charaActorId, charaActorPoseId);
        ImageAccess access = new ImageAccess(fileName, delegate (ImageAccess _access, Texture2D tex2D)
        {
            // Clamp makes samples at the edges repeat the border pixels instead of wrapping to the
            // opposite side.
            tex2D.wrapMode = TextureWrapMode.Clamp;
            actorTexture = tex2D;
            charaSprite.texture = tex2D;
            cb?.Invoke(true);
        }, delegate (Access _access)
        {
            cb?.Invoke(false);
        });
        AppMgrs.access.AccessSet(access);
    }

    /// <summary>
    /// Maps a face sprite's region of its atlas onto the body texture's UV space. Scale is the
    /// ratio of texel sizes, so a 512-wide atlas over a 2048-wide body gives (1/512)/(1/2048) = 4.
    /// Offset is the sprite's rect origin less its trim offset, divided by the atlas size. A null
    /// sprite clears only the texture and leaves the old scale and offset.
    /// </summary>
    private void SetActorShader(Material mat, string texturePropertyName, string rectPropertyName, Sprite sp, Texture baseSize)
    {
        if (sp == null)
        {
            mat.SetTexture(texturePropertyName, null);
            return;
        }
        Vector2 vector = new Vector2(sp.texture.texelSize.x / baseSize.texelSize.x, sp.texture.texelSize.y / baseSize.texelSize.y);
        Vector2 value = new Vector2(0f, 0f)
        {
            x = ((float)sp.textureRect.x - sp.textureRectOffset.x) / (float)sp.texture.width,
            y = ((float)sp.textureRect.y - sp.textureRectOffset.y) / (float)sp.texture.height
        };
        mat.SetTexture(texturePropertyName, sp.texture);
        mat.SetTextureScale(texturePropertyName, vector);
        mat.SetTextureOffset(texturePropertyName, value);
        // Trim offset and rect size as fractions of the body size. For example, an offset of 100
        // on a 2000-wide body gives x = 0.05.
        Vector4 value2 = new Vector4(0f, 0f, 0f, 0f)
        {
            x = sp.textureRectOffset.x / (float)baseSize.width,
            y = sp.textureRectOffset.y / (float)baseSize.height,
            z = sp.textureRect.width / (float)baseSize.width,
            w = sp.textureRect.height / (float)baseSize.height
        };
        mat.SetVector(rectPropertyName, value2);
    }

    public void CommandShadow(MstEpisodeSceneData mstScene, bool isStart, Action cb)
    {
        InitShadow(isStart);
        cb?.Invoke();
    }

    /// <summary>
    /// Acts only on a change of state. Turning the shadow on copies the body texture at that
    /// moment, so a later pose change does not update the shadow.
    /// </summary>
    public void InitShadow(bool isShadow)
    {
        if (this.isShadow != isShadow)
        {
            this.isShadow = isShadow;
            UtilComponent.SetActive(charaShadowSprite, this.isShadow);
            if (this.isShadow)
            {
                charaShadowSprite.texture = charaSprite.texture;
            }
        }
    }

    /// <summary>
    /// Colour comes from the scene parameters (default white, alpha default 1). InitFilter applies
    /// a colour only when the on/off state changes. UpdateTalking also reads filterColor.
    /// </summary>
    public void CommandFilter(MstEpisodeSceneData mstScene, bool isStart, Action cb)
    {
        if (isStart)
        {
            Color paramColor = mstScene.GetParamColor("#FFFFFF");
            paramColor.a = mstScene.GetParamAlpha(1f);
            filterColor = paramColor;
        }
        InitFilter(isStart);
        cb?.Invoke();
    }

    public void InitFilter(bool isFilter)
    {
        if (this.isFilter != isFilter)
        {
            this.isFilter = isFilter;
            if (!this.isFilter)
            {
                SetCharaImageColor(Color.white);
            }
            else
            {
                SetCharaImageColor(filterColor);
            }
        }
    }

    private void SetCharaImageColor(Color color)
    {
        UtilComponent.SetGraphicColor(charaSprite, color);
    }

    /// <summary>
    /// Kills any running sequence and starts an empty one. The optional callback fires when the new
    /// sequence completes.
    /// </summary>
    private void InitSequenceActorFade(Action cb = null)
    {
        if (sequenceActorFade != null)
        {
            sequenceActorFade.Kill();
        }
        sequenceActorFade = DOTween.Sequence();
        if (cb != null)
        {
            sequenceActorFade.OnComplete(delegate
            {
                cb();
            });
        }
    }

    /// <summary>
    /// After the hide fade, flags the texture as gone, destroys this GameObject and resets app
    /// memory.
    /// </summary>
    private void AddActorDestroy(float speed = HIDE_SPEED_DEFAULT)
    {
        AddActorHide(speed);
        sequenceActorFade.AppendCallback(delegate
        {
            isTextureDestory = true;
            UtilComponent.DestroyObj(base.gameObject);
            AppMgrs.app.MemoryReset();
        });
    }

    /// <summary>
    /// Hides the face parts at once, then fades the body alpha to 0 over speed seconds.
    /// </summary>
    private void AddActorHide(float speed = HIDE_SPEED_DEFAULT)
    {
        sequenceActorFade.AppendCallback(delegate
        {
            FaceSetActive(false);
        });
        sequenceActorFade.Append(charaSprite.DoAlpha(0f, speed));
    }

    /// <summary>
    /// Keeps the face hidden while the body fades in. At full alpha it clears the Prev slots, shows
    /// the face parts and resumes the eye animation.
    /// </summary>
    private void AddActorShow(float speed)
    {
        sequenceActorFade.AppendCallback(delegate
        {
            FaceSetActive(false);
        });
        sequenceActorFade.Append(charaSprite.DoAlpha(1f, speed));
        sequenceActorFade.AppendCallback(delegate
        {
            ResetResetTexture();
            FaceSetActive();
            eyeAnimation.Play();
        });
    }

    public void ActorHide(Action cb = null)
    {
        InitSequenceActorFade(cb);
        AddActorHide(HIDE_SPEED_DEFAULT);
    }

    public void ActorDestroy(Action cb = null, float speed = HIDE_SPEED_DEFAULT)
    {
        InitSequenceActorFade(cb);
        AddActorDestroy(speed);
    }

    /// <summary>
    /// The callback goes to SetUpActorImage rather than to the sequence, so it runs after the new
    /// actor has loaded, not when the fade-out ends.
    /// </summary>
    private void ActorChange(Action cb = null)
    {
        InitSequenceActorFade();
        AddActorHide(HIDE_SPEED_DEFAULT);
        sequenceActorFade.AppendCallback(delegate
        {
            SetUpActorImage(cb);
        });
    }

    private void ActorShow(Action cb = null, float speed = 0.5f)
    {
        InitSequenceActorFade(cb);
        AddActorShow(speed);
    }

    /// <summary>
    /// The move tween and the destroy fade are separate tweens with the same speed, so they run at
    /// the same time.
    /// </summary>
    public void CommandHide(MstEpisodeSceneData mstScene, Action cb)
    {
        float speed = mstScene.GetSpeed(HIDE_SPEED_DEFAULT);
        if (mstScene.toPos != mstScene.fromPos)
        {
            MoveAnimation(mstScene.toPos, speed);
        }
        ActorDestroy(cb, speed);
    }

    /// <summary>
    /// Reads number as a percentage of the content width, centred on 0. With a width of 1000: 0
    /// gives -500, 50 gives 0 and 100 gives 500.
    /// </summary>
    public float CharaPosition(int number)
    {
        float x = DEFINE_APP.SCREEN.CONTENT_MIN.x;
        return x * ((float)number / 100f) - x / 2f;
    }

    /// <summary>
    /// The base is filterColor when filtered, otherwise white, multiplied by grey when not talking.
    /// A filter of (1, 0.5, 0.5) becomes (0.6, 0.3, 0.3). The current alpha is kept so a running
    /// fade is not disturbed.
    /// </summary>
    public void UpdateTalking(bool isTalking = true)
    {
        Color color = isFilter ? filterColor : COLOR_ACTIVE;
        color *= isTalking ? Color.white : COLOR_UNACTIVE;
        color.a = charaSprite.color.a;
        SetCharaImageColor(color);
    }

    /// <summary>
    /// Scales ScaleTarget to 1.07, or back to 1, over 0.35 s and returns the tween.
    /// </summary>
    public Tween ScaleAnimation(bool isForward = true, Action call = null)
    {
        float endValue = isForward ? 1.07f : 1f;
        return ScaleTarget.transform.DOScale(endValue, 0.35f).OnComplete(delegate
        {
            if (call != null)
            {
                call();
            }
        });
    }

    /// <summary>
    /// Skip mode uses duration 0. This scales the view's own transform, not ScaleTarget.
    /// </summary>
    public void CommandScale(MstEpisodeSceneData mstScene, bool isActive, Action cb)
    {
        float duration = advMenuBtn.isSkip ? 0f : mstScene.GetSpeed(0.35f);
        float endValue = isActive ? mstScene.GetParamScale(1.05f) : 1f;
        base.transform.DOScale(endValue, duration).OnComplete(delegate
        {
            if (cb != null)
            {
                cb();
            }
        });
    }

    /// <summary>
    /// Skip mode moves instantly, and the default speed is 1 second.
    /// </summary>
    public void CommandMove(MstEpisodeSceneData mstScene, Action cb)
    {
        int toPossitionType = mstScene.toPos;
        float speed = advMenuBtn.isSkip ? 0f : mstScene.GetSpeed(1f);
        MoveAnimation(toPossitionType, speed, cb);
    }

    private void MoveAnimation(int toPossitionType, float speed, Action cb = null)
    {
        base.transform.DOLocalMoveX(CharaPosition(toPossitionType), speed).OnComplete(delegate
        {
            if (cb != null)
            {
                cb();
            }
        });
    }

    /// <summary>
    /// The balloon key defaults to the scene's image name. Position defaults to (70, 130) and scale
    /// to 0.6. Each call loads a new balloon prefab under the parent.
    /// </summary>
    public void CommandPlayBalloon(MstEpisodeSceneData mstScene, Action cb)
    {
        string paramString = mstScene.GetParamString("balloon", mstScene.imageName);
        Vector3 vector = new Vector3(70f, 130f);
        vector.x = mstScene.GetParamFloat("x", vector.x);
        vector.y = mstScene.GetParamFloat("y", vector.y);
        Vector3 localPosition = vector;
        float scale = mstScene.GetParamFloat("scale", 0.6f);
        parentBallon.localPosition = localPosition;
        parentBallon.localScale = Vector3.one * scale;
        float speed = mstScene.GetSpeed(0.1f);
        UtilComponent.SetActive(parentBallon, true);
        ballon = PrefabBehaviour.Load<BallonMotion>("Prefabs/Parts/Story/AdvActorCharaBalloon", parentBallon);
        ballon.ShowBalloon(paramString, speed, cb);
    }

    /// <summary>
    /// Holds the instance being hidden so the fade-out destroys that one. The field is cleared only
    /// if no newer balloon has replaced it meanwhile. cb runs at once, not after the hide.
    /// </summary>
    public void HideBallon(float speed = 0.1f, Action cb = null)
    {
        if (ballon != null)
        {
            BallonMotion hidingBallon = ballon;
            hidingBallon.HideBalloon(speed, delegate
            {
                UtilComponent.DestroyObj(hidingBallon);
                if (ballon == hidingBallon)
                {
                    ballon = null;
                }
            });
        }
        cb?.Invoke();
    }

    /// <summary>
    /// Stops any iTween animations on this GameObject.
    /// </summary>
    public override void OnDestroy()
    {
        iTween.Stop(base.gameObject);
    }
}
