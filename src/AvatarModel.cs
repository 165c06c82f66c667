/*
 * Builds a 2D avatar from sprite parts assigned in the inspector and keeps their draw order in
 * step with each part's layerOrder. Prepare must run first. It collects every valid part into
 * renderParts and sorts them by layerOrder. It then builds the layer-to-part dictionary,
 * instantiates the sprite atlas for the current direction and gives each part its sprite. Finally
 * it records the hand IK flip flags and sets isPrepared. After that, Update re-sorts and reassigns
 * sorting orders whenever a part reports a layerOrder change, while the emotion, scale and sprite
 * methods work on the same renderParts and partsHash.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Lanbeno.Component;

public class AvatarModel : ContentsBehaviour
{
    /// <summary>
    /// Added to the base order so that part i gets sortingOrder LAYER_PASS + drawOrder + i; the
    /// BACKGROUND draw point subtracts it again.
    /// </summary>
    const int LAYER_PASS = 5;	// 描画順のオフセット

    [SerializeField] private DEFINE_APP.AVATAR.DIRECTION _direction;	// アバターの方向


    [SerializeField] Puppet2D_IKHandle[] handIkHandles;

    /// <summary>
    /// Flip flag of each handle as it was at Prepare time, index-matched to handIkHandles; it stays
    /// null until Prepare runs.
    /// </summary>
    bool[] defaultHandIkFlipSettings;


    public DEFINE_APP.AVATAR.DIRECTION direction { get { return _direction; } }
	
    /// <summary>
    /// Becomes true only at the end of Prepare; OnEnable and Update do nothing before then.
    /// </summary>
    public bool isPrepared { get; private set; }	// 準備状態フラグ

	
	[Header("### Avatar Parts - Skeleton")]



	[SerializeField] private AvatarModelParts face = null;			// 顔
	[SerializeField] private AvatarModelParts faceEye = null;		// 顔 目
	[SerializeField] private AvatarModelParts faceNose = null;		// 顔 鼻
	[SerializeField] private AvatarModelParts hairFront = null;		// 前髪
	[SerializeField] private AvatarModelParts hairMiddle = null;	// 中髪
	[SerializeField] private AvatarModelParts hairBack = null;		// 後ろ髪
	[SerializeField] private AvatarModelParts bodyFront = null;		// 胴体 前
	[SerializeField] private AvatarModelParts bodyBack = null;		// 胴体 後
	[SerializeField] private AvatarModelParts lShoulder = null;		// 左肩
	[SerializeField] private AvatarModelParts lArm = null;			// 左腕
	[SerializeField] private AvatarModelParts rShoulder = null;		// 右肩
	[SerializeField] private AvatarModelParts rArm = null;			// 右腕
	[SerializeField] private AvatarModelParts lLeg = null;			// 左脚
	[SerializeField] private AvatarModelParts lKnee = null;			// 左膝
	[SerializeField] private AvatarModelParts rLeg = null;			// 右脚
	[SerializeField] private AvatarModelParts rKnee = null;			// 右膝

	[Header("### Avatar Parts - Skin")]

	[SerializeField] private AvatarModelParts faceSkin = null;		// スキン 顔
	[SerializeField] private AvatarModelParts bodySkin = null;		// スキン 胴体
	[SerializeField] private AvatarModelParts lShoulderSkin = null;	// スキン 左肩
	[SerializeField] private AvatarModelParts lArmSkin = null;		// スキン 左腕
	[SerializeField] private AvatarModelParts rShoulderSkin = null;	// スキン 右肩
	[SerializeField] private AvatarModelParts rArmSkin = null;		// スキン 右腕
	[SerializeField] private AvatarModelParts lLegSkin = null;		// スキン 左脚
	[SerializeField] private AvatarModelParts lKneeSkin = null;		// スキン 左膝
	[SerializeField] private AvatarModelParts rLegSkin = null;		// スキン 右脚
	[SerializeField] private AvatarModelParts rKneeSkin = null;		// スキン 右膝

	[Header("### Avatar Parts - Accessory")]

	[SerializeField] private AvatarModelParts lEarItem = null;		// 左耳アイテム
	[SerializeField] private AvatarModelParts rEarItem = null;		// 右耳アイテム
	[SerializeField] private AvatarModelParts headFrontItem = null;	// 頭前部アイテム
	[SerializeField] private AvatarModelParts headBackItem = null;	// 頭後部アイテム
    [SerializeField] private AvatarModelParts guitarItem = null;	// ギターアイテム
	[SerializeField] private AvatarModelParts faceItem = null;		// 顔アイテム
	[SerializeField] private AvatarModelParts cheekItem = null;		// 頬アイテム
	[SerializeField] private AvatarModelParts lHandFlatItem = null;	// 左手平アイテム
	[SerializeField] private AvatarModelParts lHandBackItem = null;	// 左手甲アイテム
	[SerializeField] private AvatarModelParts rHandFlatItem = null;	// 右手平アイテム
	[SerializeField] private AvatarModelParts rHandBackItem = null;	// 右手甲アイテム
	[SerializeField] private AvatarModelParts tailItem = null;		// 尻尾アイテム
	[SerializeField] private AvatarModelParts bodyFrontItem = null;	// 胴体前部アイテム
	[SerializeField] private AvatarModelParts bodyBackItem = null;	// 胴体後部アイテム
	[SerializeField] private AvatarModelParts bodyBackMiddleItem = null; // バックパック体部アイテム
	[SerializeField] private AvatarModelParts lShoes = null;		// 左靴
	[SerializeField] private AvatarModelParts rShoes = null;		// 右靴

	[Header("### Avatar Parts - Effect")]

	[SerializeField] private AvatarModelParts shadow = null;		// 影

	[Header("### Avatar Parts - Free")]

	[SerializeField] private AvatarModelParts free_1 = null;		// 汎用
	[SerializeField] private AvatarModelParts free_2 = null;		// 汎用
	[SerializeField] private AvatarModelParts free_3 = null;		// 汎用


	
		// ##### private メンバ #####
		
	List<AvatarModelParts> renderParts = null;		// 描画するパーツ群
	/// <summary>
	/// Built once by CreatePartsHash and holding only non-null, valid parts, so a layer missing
	/// from it has no part on this avatar.
	/// </summary>
	Dictionary<DEFINE_APP.AVATAR.LAYER, AvatarModelParts> partsHash = null;	// パーツハッシュ

	Texture2D packTexture;	// ベーステクスチャ

	SpriteAtlas spriteAtlas;	// スプライトアトラス

	/// <summary>
	/// Last base passed to SetDrawOrder, reapplied on enable and after every re-sort.
	/// </summary>
	int drawOrder;			// ベースの描画順

	/// <summary>
	/// Handle of the running KeepEmotion coroutine, or null when no timed emotion is pending.
	/// </summary>
	IEnumerator keepEmotionCoroutine;	// 表情維持コルーチン

	
	// ##### MonoBehaviour Event #####
	
	public override void OnEnable()
	{
		if( isPrepared ){


            // SetDrawOrder writes nothing while the object is inactive, so the stored order is
            // applied here once it is active again.
            SetDrawOrder( drawOrder );

            SetDefaultHandIkFlip();
		}
	}
	
	public override void OnDisable()
	{
        // Cancels a pending timed emotion and returns the face to NORMAL, so the avatar never
        // comes back with an expression that no running coroutine will reset.
        if( keepEmotionCoroutine != null ){
			StopCoroutine( keepEmotionCoroutine );
			keepEmotionCoroutine = null;
			SetEmotion( DEFINE_APP.AVATAR.EMOTION.NORMAL );
		}
	}
	
	void Update()
	{
		if( isPrepared ){
			bool isUpdated = false;
			for( int i = 0; i < renderParts.Count; i++ ){
				// |= does not short-circuit, so every part runs UpdateLayer and records its new
				// layerOrder, not only the parts up to the first change.
				isUpdated |= renderParts[i].UpdateLayer();
			}
			// Re-sorts by layerOrder first, so the sorting orders reassigned next follow the new
			// list positions.
			if( isUpdated ){
				ToSortLayerOrder();
				SetDrawOrder( drawOrder );
			}
		}
	}
	



	/// <summary>
	/// handIkHandles must be non-null because its Length is read. renderParts is rebuilt on each
	/// call, but partsHash is created only on the first call.
	/// </summary>
	public void Prepare( int charaId, int costumeNo )
	{
		renderParts = new List<AvatarModelParts>();
		AddRenderParts();
		
		// Sorting happens before any sprite is assigned, so renderParts already has its final
		// layer order when SetDrawOrder is applied.
		ToSortLayerOrder();
		
		string assetId = DEFINE_APP.AVATAR.GetAssetId( charaId, costumeNo );
		SetSpriteAtlas( assetId );



        if (handIkHandles.Length >= 1)
        {

            // Saves the current Flip flags so SetDefaultHandIkFlip can restore them later, for
            // example after the avatar is re-enabled.
            defaultHandIkFlipSettings = new bool[handIkHandles.Length];

            for (int j = 0; j < handIkHandles.Length; ++j)
            {

                defaultHandIkFlipSettings[j] = handIkHandles[j].Flip;

            }

        }

        isPrepared = true;
	}
	
    /// <summary>
    /// Relies on Prepare having filled defaultHandIkFlipSettings with one entry per handle;
    /// OnEnable calls it only once isPrepared is set.
    /// </summary>
    public void SetDefaultHandIkFlip()
    {

        if (handIkHandles.Length >= 1)
        {
            for (int j = 0; j < handIkHandles.Length; ++j)
            {

                handIkHandles[j].Flip = defaultHandIkFlipSettings[j];

            }

        }

    }


	/// <summary>
	/// Orders are consecutive by list position. For example, base 100 with three parts gives 105,
	/// 106 and 107. While the object is inactive only drawOrder is stored.
	/// </summary>
	public void SetDrawOrder( int baseOrder )
	{
        drawOrder = baseOrder;
        if(gameObject.activeSelf)
        {
            for (int i = 0; i < renderParts.Count; i++)
            {
                renderParts[i].sortingOrder = LAYER_PASS + drawOrder + i;
            }
        }
        
	}
	
	public void SetSortingLayer( string sortingLayerName )
	{
		for( int i = 0; i < renderParts.Count; i++ ){
			renderParts[i].sortingLayer = sortingLayerName;
		}
	}
	
	/// <summary>
	/// FOREGROUND returns one above the last part, for example 108 when the last part is 107; with
	/// fewer than two parts it stays 0. IN_HAND returns the integer average of the two arm orders,
	/// for example 110 and 115 give 112, and it needs both arms in partsHash. BACKGROUND returns
	/// the first part's order minus LAYER_PASS, which is drawOrder once SetDrawOrder has applied
	/// it.
	/// </summary>
	public int GetDrawOrderPoint( DEFINE_APP.AVATAR.DRAW_ORDER_POINT point )
	{
		int ret = 0;
		switch( point ){
		case DEFINE_APP.AVATAR.DRAW_ORDER_POINT.FOREGROUND:
			int lastIndex = renderParts.Count - 1;
			if( lastIndex > 0 ){
				ret = renderParts[lastIndex].sortingOrder + 1;
			}
			break;
		case DEFINE_APP.AVATAR.DRAW_ORDER_POINT.IN_HAND:
			ret += partsHash[DEFINE_APP.AVATAR.LAYER.L_ARM].sortingOrder;
			ret += partsHash[DEFINE_APP.AVATAR.LAYER.R_ARM].sortingOrder;
			ret /= 2;
			break;
		case DEFINE_APP.AVATAR.DRAW_ORDER_POINT.BACKGROUND:
			if( renderParts.Count >= 1 ){
				ret = renderParts[0].sortingOrder - LAYER_PASS;
			}
			break;
		}
		return ret;
	}
	
	public void SetActive( bool isActive )
	{
		// Calls SetActive only when the state actually changes.
		if( gameObject.activeSelf != isActive ){
			gameObject.SetActive( isActive );
		}
	}
	
	public void SetActiveShadow( bool isActive )
	{
		// Avatars without a shadow part ignore the call.
		if( shadow == null ){
			return;
		}
		if( shadow.gameObject.activeSelf != isActive ){
			shadow.gameObject.SetActive( isActive );
		}
	}
	
	void ToSortLayerOrder()
	{
		renderParts.Sort( delegate (AvatarModelParts a, AvatarModelParts b) {
			// Both values are cast to int before subtracting, so orders that truncate to the same
			// value count as equal. For example, 1.2 and 1.7 both become 1. List.Sort is not
			// stable, so the relative order of such parts is not fixed.
			return ((int)a.layerOrder) - ((int)b.layerOrder);
		});
	}
	
	
	public void SetEmotion( DEFINE_APP.AVATAR.EMOTION emotion )
	{
		// Only the two front-facing directions show a face; for the other directions the call
		// changes nothing.
		bool isRenderFace = direction == DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT || direction == DEFINE_APP.AVATAR.DIRECTION.RIGHT_FRONT;
		
		if( face != null && isRenderFace ){
			DEFINE_APP.AVATAR.LAYER faceLayer = DEFINE_APP.AVATAR.LAYER.FACE;
			string faceSpriteName = DEFINE_APP.AVATAR.LAYER_NAME_HASH[faceLayer];
			if( emotion != DEFINE_APP.AVATAR.EMOTION.NORMAL ){
				// A non-NORMAL emotion appends an underscore and its enum value as two digits, so
				// the value 3 appends "_03".
				faceSpriteName += "_" + ((int)emotion).ToString().PadLeft( 2, '0' );
			}
			SetPartsSprite( face, faceSpriteName );
		}
	}
	
	/// <summary>
	/// Sets the emotion at once, then replaces any earlier timer, so only the latest duration
	/// decides when NORMAL returns.
	/// </summary>
	public void SetEmotion( DEFINE_APP.AVATAR.EMOTION emotion, float duration )
	{
		SetEmotion( emotion );

		if( keepEmotionCoroutine != null ){
			StopCoroutine( keepEmotionCoroutine );
		}
		keepEmotionCoroutine = KeepEmotion( duration );
		StartCoroutine( keepEmotionCoroutine );
	}
	
	IEnumerator KeepEmotion( float duration )
	{
		// Counts down by each frame's deltaTime. With a duration of zero or less, the loop is
		// skipped and NORMAL is set as soon as the coroutine starts.
		while( duration > 0.0f ){
			duration -= Time.deltaTime;
			yield return null;
		}
		SetEmotion( DEFINE_APP.AVATAR.EMOTION.NORMAL );
		keepEmotionCoroutine = null;

		yield break;
	}
	
	
	
	/// <summary>
	/// The list is sorted by layerOrder afterwards, so this call order is not the draw order.
	/// </summary>
	void AddRenderParts()
	{
		AddRenderParts( face );
		AddRenderParts( faceEye );
		AddRenderParts( faceNose );
		AddRenderParts( hairFront );
		AddRenderParts( hairMiddle );
		AddRenderParts( hairBack );
		AddRenderParts( bodyFront );
		AddRenderParts( bodyBack );
		AddRenderParts( lShoulder );
		AddRenderParts( lArm );
		AddRenderParts( rShoulder );
		AddRenderParts( rArm );
		AddRenderParts( lLeg );
		AddRenderParts( lKnee );
		AddRenderParts( rLeg );
		AddRenderParts( rKnee );
		AddRenderParts( faceSkin );
		AddRenderParts( bodySkin );
		AddRenderParts( lShoulderSkin );
		AddRenderParts( lArmSkin );
		AddRenderParts( rShoulderSkin );
		AddRenderParts( rArmSkin );
		AddRenderParts( lLegSkin );
		AddRenderParts( lKneeSkin );
		AddRenderParts( rLegSkin );
		AddRenderParts( rKneeSkin );
		AddRenderParts( lEarItem );
		AddRenderParts( rEarItem );
		AddRenderParts( headFrontItem );
		AddRenderParts( headBackItem );
        AddRenderParts( guitarItem );
		AddRenderParts( faceItem );
		AddRenderParts( cheekItem );
		AddRenderParts( lHandFlatItem );
		AddRenderParts( lHandBackItem );
		AddRenderParts( rHandFlatItem );
		AddRenderParts( rHandBackItem );
		AddRenderParts( tailItem );
		AddRenderParts( bodyFrontItem );
		AddRenderParts( bodyBackItem );
		AddRenderParts( bodyBackMiddleItem );
		AddRenderParts( lShoes );
		AddRenderParts( rShoes );
		AddRenderParts( shadow );
		AddRenderParts( free_1 );
		AddRenderParts( free_2 );
		AddRenderParts( free_3 );
	}
	
	void AddRenderParts( AvatarModelParts parts )
	{
		// Skips parts that are null, invalid or already listed, so a part assigned to two fields
		// is drawn once. Prepare links the part back to this avatar so its UpdateLayer can report
		// changes.
		if( parts != null && parts.isValid && !renderParts.Contains( parts ) ){
			parts.Prepare( this );
			renderParts.Add( parts );
		}
	}
	
	void SetSpriteAtlas( string assetId )
	{
		// The dictionary must exist before sprites are looked up by layer below.
		CreatePartsHash();
	
		// テクスチャ作成
		string code = DEFINE_APP.AVATAR.DIRECTION_CODE_HASH[direction] + "atlas";
		// The atlas prefab is found by asset id and by the direction's code followed by "atlas".
		GameObject spriteAtlasObject = RoomResourcesCache.instance.Get<GameObject>( assetId, code );
		if( spriteAtlasObject != null ){
	
			/* Instanceize */
			GameObject instance = Instantiate(spriteAtlasObject);

			// With false, the instance keeps its local transform under this avatar instead of its
			// world position.
			instance.transform.SetParent (transform, false);

			spriteAtlas = instance.GetComponent<SpriteAtlas>();

		}
		// If no prefab was found, spriteAtlas keeps any atlas from before, and sprites are
		// assigned only when some atlas is present.
		if( spriteAtlas != null ){
			foreach( KeyValuePair<DEFINE_APP.AVATAR.LAYER, AvatarModelParts> data in partsHash ){
				SetPartsSprite( data.Key, data.Value );
			}
		}
	}
	
	/// <summary>
	/// Reapplies the atlas sprite for every mapped layer, using the layer's name as the sprite
	/// name; this needs partsHash from Prepare.
	/// </summary>
	public void SetPartsSpriteFromAtlas()
	{
		foreach( KeyValuePair<DEFINE_APP.AVATAR.LAYER, AvatarModelParts> data in partsHash ){
			SetPartsSprite( data.Key, data.Value );
		}
	}
	
	/// <summary>
	/// Any layer in the list that is missing from partsHash throws KeyNotFoundException from the
	/// dictionary indexer.
	/// </summary>
	public void SetPartsSpriteFromAtlas( List<DEFINE_APP.AVATAR.LAYER> layers )
	{
		for( int i = 0; i < layers.Count; i++ ){
			SetPartsSprite( layers[i], partsHash[layers[i]] );
		}
	}

	/// <summary>
	/// Assigns a sprite directly, bypassing the atlas; layers without a part are silently ignored.
	/// </summary>
	public void SetPartsSprite( DEFINE_APP.AVATAR.LAYER layer, Sprite sprite )
	{
		if( partsHash.ContainsKey( layer ) ){
			partsHash[layer].sprite = sprite;
		}
	}

	void SetPartsSprite( DEFINE_APP.AVATAR.LAYER layer, AvatarModelParts parts )
	{
		SetPartsSprite( parts, DEFINE_APP.AVATAR.LAYER_NAME_HASH[layer] );
	}
	
	void SetPartsSprite( AvatarModelParts parts, string spriteName )
	{
		parts.SetPartsSpriteFromAtlas( spriteAtlas, spriteName );
	}
	
	void CreatePartsHash()
	{
		// Later calls keep the first dictionary, so parts reassigned after the first Prepare are
		// not picked up here.
		if( partsHash != null ){
			return;
		}
		partsHash = new Dictionary<DEFINE_APP.AVATAR.LAYER, AvatarModelParts>();
		
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.BODY_BACK, bodyBack );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.BODY_BACK_ITEM, bodyBackItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.BODY_BACK_MIDDLE_ITEM, bodyBackMiddleItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.BODY_FRONT, bodyFront );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.BODY_FRONT_ITEM, bodyFrontItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.BODY_SKIN, bodySkin );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.CHEEK_ITEM, cheekItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.FACE, face );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.FACE_EYE, faceEye );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.FACE_ITEM, faceItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.FACE_NOSE, faceNose );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.FACE_SKIN, faceSkin );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.HAIR_BACK, hairBack );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.HAIR_FRONT, hairFront );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.HAIR_MIDDLE, hairMiddle );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.HEAD_FRONT_ITEM, headFrontItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.HEAD_BACK_ITEM, headBackItem );

        AddPartsHash(DEFINE_APP.AVATAR.LAYER.GUITAR_ITEM, guitarItem);

		AddPartsHash( DEFINE_APP.AVATAR.LAYER.L_ARM, lArm );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.L_ARM_SKIN, lArmSkin );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.L_EAR_ITEM, lEarItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.L_HAND_BACK_ITEM, lHandBackItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.L_HAND_FLAT_ITEM, lHandFlatItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.L_KNEE, lKnee );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.L_KNEE_SKIN, lKneeSkin );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.L_LEG, lLeg );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.L_LEG_SKIN, lLegSkin );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.L_SHOULDER, lShoulder );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.L_SHOULDER_SKIN, lShoulderSkin );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.L_SHOES, lShoes );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.R_ARM, rArm );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.R_ARM_SKIN, rArmSkin );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.R_EAR_ITEM, rEarItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.R_HAND_BACK_ITEM, rHandBackItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.R_HAND_FLAT_ITEM, rHandFlatItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.R_KNEE, rKnee );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.R_KNEE_SKIN, rKneeSkin );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.R_LEG, rLeg );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.R_LEG_SKIN, rLegSkin );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.R_SHOULDER, rShoulder );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.R_SHOULDER_SKIN, rShoulderSkin );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.R_SHOES, rShoes );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.TAIL_ITEM, tailItem );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.SHADOW, shadow );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.FREE_1, free_1 );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.FREE_2, free_2 );
		AddPartsHash( DEFINE_APP.AVATAR.LAYER.FREE_3, free_3 );
	}
	
	void AddPartsHash( DEFINE_APP.AVATAR.LAYER layer, AvatarModelParts parts )
	{
		// If a layer is added twice, the first valid part wins.
		if( parts != null && parts.isValid && !partsHash.ContainsKey( layer ) ){
			partsHash.Add( layer, parts );
		}
	}
	
	public void SetIgnroreHeadScale( float headScale )
	{
		// Scales the accessory, shoe and free parts by the inverse of the head scale, so a
		// headScale of 2 gives 0.5. Skeleton and skin parts are left alone.
		float scale = 1.0f / headScale;
		SetPartsScale( lEarItem, scale );
		SetPartsScale( rEarItem, scale );
		SetPartsScale( headFrontItem, scale );
		SetPartsScale( headBackItem, scale );
        SetPartsScale(guitarItem, scale);
		SetPartsScale( faceItem, scale );
		SetPartsScale( cheekItem, scale );
		SetPartsScale( lHandFlatItem, scale );
		SetPartsScale( lHandBackItem, scale );
		SetPartsScale( rHandFlatItem, scale );
		SetPartsScale( rHandBackItem, scale );
		SetPartsScale( tailItem, scale );
		SetPartsScale( bodyFrontItem, scale );
		SetPartsScale( bodyBackItem, scale );
		SetPartsScale( bodyBackMiddleItem, scale );
		SetPartsScale( lShoes, scale );
		SetPartsScale( rShoes, scale );
		SetPartsScale( free_1, scale );
		SetPartsScale( free_2, scale );
		SetPartsScale( free_3, scale );
	}
	
	public void SetPartsScale( AvatarModelParts parts, float scale )
	{
		if( parts != null ){
			// Only x and y are scaled; z stays 1.
			parts.transform.SetLocalScale( scale, scale, 1.0f );
		}
	}

    /// <summary>
    /// Walks every descendant recursively. Each part with a SpriteRenderer gets a sprite from
    /// Resources at spritePath + the direction code + "/" + the object's name, so with code "X" and
    /// a part object named "arm" the path is spritePath + "X/arm". SetEnabledSprite hides the
    /// renderer when the load returns null.
    /// </summary>
    public void AttachSprites(Transform parent, string spritePath)
    {
       


        AvatarModelParts parts = null;
        SpriteRenderer sprRend;
        foreach (Transform child in parent)
        {
            parts = child.gameObject.GetComponent<AvatarModelParts>();
            if (parts != null)
            {
                sprRend = child.gameObject.GetComponent<SpriteRenderer>();
                if (sprRend != null)
                {


                    string code = DEFINE_APP.AVATAR.DIRECTION_CODE_HASH[direction];

                    
                    string path = spritePath + code + "/";
                    sprRend.sprite = Resources.Load<Sprite>(path + child.gameObject.name);

                    parts.SetEnabledSprite();
                }
                
            }

            // Recursion continues through children that have no part component, so deeper parts
            // are still reached.
            AttachSprites(child, spritePath);
        }

    }


    /// <summary>
    /// Walks descendants the same way as AttachSprites, but clears each part's sprite, which also
    /// turns its renderer off.
    /// </summary>
    public void DetachSprites(Transform parent)
    {



        AvatarModelParts parts = null;
        SpriteRenderer sprRend;
        foreach (Transform child in parent)
        {
            parts = child.gameObject.GetComponent<AvatarModelParts>();
            if (parts != null)
            {

                sprRend = child.gameObject.GetComponent<SpriteRenderer>();
                if (sprRend != null)
                {


                    sprRend.sprite = null;

                    parts.SetEnabledSprite();
                }

            }

            DetachSprites(child);
        }

    }

}
