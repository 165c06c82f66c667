/*
 * Collects the child AvatarModels for the directions an Option asks for, shows only the one facing
 * currentDirection, and drives that model's Animation through one AvatarAnimationUnit kept in
 * currentUnit. Prepare must run first: it fills the model list and hooks each model's
 * AvatarAnimationEventHandler so that animation-end, emotion and reaction events come back here.
 * SetAnimation finds a base animation's clip through the costume master and the room resource
 * cache, plays it on the visible model and restarts the tracked time, which Update advances until
 * the clip length ends a non-looping unit. Emotion, draw order, sorting layer and shadow calls
 * reach every loaded model, hidden or not.
 */
using System.Collections.Generic;
using UnityEngine;
using DIRECTION = DEFINE_APP.AVATAR.DIRECTION;
using LAYER = DEFINE_APP.AVATAR.LAYER;

/// <summary>
/// 向き別のアバターモデル (子の AvatarModel) を束ね、今の向きのモデルだけを表示して
/// アニメーション・表情・リアクションを流す.
/// </summary>
public class AvatarModelRoot : PrefabBehaviour
{
	/// <summary>
	/// 準備の設定. loadDirections は読み込む向きのビットマスク (DIRECTION の値の和、既定は全方向).
	/// </summary>
	public class Option
	{
		public DIRECTION direction;
		public uint loadDirections;

		public Option(DIRECTION direction, uint loadDirections = ALL_DIRECTIONS)
		{
			this.direction = direction;
			this.loadDirections = loadDirections;
		}
	}

	/// <summary>
	/// 15 = 1 + 2 + 4 + 8, all four low bits set.
	/// </summary>
	const uint ALL_DIRECTIONS = 15u;

	public int charaId { get; private set; }
	public int costumeNo { get; private set; }
	public DIRECTION currentDirection { get; private set; }

	List<AvatarModel> models = new List<AvatarModel>();
	AvatarModel activeModel;
	AvatarAnimationUnit currentUnit = new AvatarAnimationUnit();
	float animationTime;
	bool isAnimationPlaying;
	Transform effectParent;
	float reactionParticleScale = 1f;

	public void Prepare(int costumeId, Option option = null)
	{
		// With no option the avatar faces LEFT_FRONT and loads every direction.
		if (option == null) option = new Option(DIRECTION.LEFT_FRONT);
		MstCharaCostumeData mst = null;
		if (Cache.mst != null && Cache.mst.charaCostume != null) Cache.mst.charaCostume.TryGetValue(costumeId, out mst);
		// The costume id is "1" + chara id (3 digits) + costume number (3 digits).
		charaId = mst != null ? mst.charaId : (costumeId / 1000) % 1000;
		// Without a master row: 1012003 gives charaId (1012003 / 1000) % 1000 = 12 and costumeNo
		// 1012003 % 1000 = 3.
		costumeNo = mst != null ? mst.costumeNo : costumeId % 1000;
		currentDirection = option.direction;

		// Cleared so a second Prepare does not list the same model twice; the true argument also
		// finds models hidden by an earlier Prepare.
		models.Clear();
		foreach (AvatarModel model in GetComponentsInChildren<AvatarModel>(true))
		{
			// A model whose direction bit is not in the mask is hidden and left out of the list,
			// so no later call reaches it.
			if ((option.loadDirections & (uint)model.direction) == 0)
			{
				model.SetActive(false);
				continue;
			}
			if (!model.isPrepared) model.Prepare(charaId, costumeNo);
			models.Add(model);
			AvatarAnimationEventHandler handler = model.GetComponent<AvatarAnimationEventHandler>();
			if (handler != null)
			{
				handler.Prepare(this);
				// Removing before adding leaves one subscription per handler however often Prepare
				// runs.
				handler.onAnimationEnded -= OnAnimationEnded;
				handler.onAnimationEnded += OnAnimationEnded;
				handler.onChangeEmotion -= OnChangeEmotion;
				handler.onChangeEmotion += OnChangeEmotion;
				handler.onPlayReaction -= OnPlayReaction;
				handler.onPlayReaction += OnPlayReaction;
			}
		}
		ActivateModel();
	}

	public void SetDirection(DIRECTION direction, AvatarAnimationUnit unit = null)
	{
		currentDirection = direction;
		ActivateModel();
		SetAnimation(unit ?? currentUnit);
	}

	/// <summary>
	/// 向きだけを変え、再生中のアニメーションは経過時間を保ったまま続ける.
	/// </summary>
	public void SetDirectionNaturally(DIRECTION direction)
	{
		// SetAnimation resets animationTime to the unit's start key frame, so the saved time is
		// written back after it and Update's end check goes on from where the animation was.
		if (currentDirection == direction) return;
		float time = animationTime;
		SetDirection(direction, currentUnit);
		animationTime = time;
	}

	public void SetAnimation(AvatarAnimationUnit unit)
	{
		// The caller's unit is copied into currentUnit rather than kept; passing currentUnit
		// itself skips the copy.
		if (unit != currentUnit) currentUnit.CopyFrom(unit);
		if (currentUnit.isBaseAniamtion && currentUnit.clip == null)
		{
			MstCharaCostumeData mst;
			if (Cache.mst != null && Cache.mst.charaCostume.TryGetValue(DEFINE_APP.AVATAR.GetCostumeId(charaId, costumeNo), out mst))
			{
				string name = mst.GetAnimationName(currentUnit.type);
				if (!string.IsNullOrEmpty(name) && RoomResourcesCache.instance != null)
				{
					// The cache key is the direction code, an underscore, then the clip name, so
					// each direction uses its own clip.
					currentUnit.clip = RoomResourcesCache.instance.Get<AnimationClip>(name, DEFINE_APP.AVATAR.DIRECTION_CODE_HASH[currentDirection] + "_" + name);
				}
			}
		}
		if (activeModel != null)
		{
			AvatarAnimationEventHandler handler = activeModel.GetComponent<AvatarAnimationEventHandler>();
			if (handler != null) handler.SetAnimationUnit(currentUnit);
			Animation player = activeModel.GetComponent<Animation>();
			if (player != null && currentUnit.clip != null)
			{
				// The clip is added under its own name first so Play can find it by that name.
				player.AddClip(currentUnit.clip, currentUnit.clip.name);
				player.Play(currentUnit.clip.name);
			}
		}
		animationTime = currentUnit.startKeyFrame;
		isAnimationPlaying = true;
		if (currentUnit.onAnimationBegin != null) currentUnit.onAnimationBegin();
	}

	void Update()
	{
		// Looping units never end here.
		if (!isAnimationPlaying || currentUnit.isLoop) return;
		animationTime += Time.deltaTime;
		// With no clip the length is 0, so the animation ends on the next Update.
		float length = currentUnit.clip != null ? currentUnit.clip.length : 0f;
		if (animationTime >= length)
		{
			AvatarAnimationEventHandler handler = activeModel != null ? activeModel.GetComponent<AvatarAnimationEventHandler>() : null;
			if (handler != null) handler.AnimationEnded();
			else OnAnimationEnded();
		}
	}

	void OnAnimationEnded()
	{
		// Guards against ending twice, since both Update and the handler's event can arrive here.
		if (!isAnimationPlaying) return;
		isAnimationPlaying = false;
		// Taken before SetAnimation(neutral) copies the neutral unit into currentUnit.
		System.Action ended = currentUnit.onAnimationEnded;
		if (currentUnit.isLastFrameNeutral)
		{
			AvatarAnimationUnit neutral = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL);
			SetAnimation(neutral);
		}
		// The callback runs after neutral has started, so any animation it starts replaces
		// neutral.
		if (ended != null) ended();
	}

	void OnChangeEmotion(DEFINE_APP.AVATAR.EMOTION emotion)
	{
		SetEmotion(emotion);
	}

	void OnPlayReaction(DEFINE_APP.AVATAR.REACTION reaction)
	{
		PlayReaction(reaction, Vector3.zero);
	}

	public void SetEmotion(DEFINE_APP.AVATAR.EMOTION emotion)
	{
		for (int i = 0; i < models.Count; i++) models[i].SetEmotion(emotion);
	}

	public void SetEmotion(DEFINE_APP.AVATAR.EMOTION emotion, float duration)
	{
		for (int i = 0; i < models.Count; i++)
		{
			// Hidden models take the emotion at once, without the timed form.
			if (models[i].gameObject.activeInHierarchy) models[i].SetEmotion(emotion, duration);
			else models[i].SetEmotion(emotion);
		}
	}

	public void PlayReaction(DEFINE_APP.AVATAR.REACTION reaction, Vector3 emitOffset)
	{
		string path;
		// An unknown reaction or a missing prefab shows nothing.
		if (!DEFINE_PREFAB.PARTS.AVATAR.PREFAB_PATH_REACTION_HASH.TryGetValue(reaction, out path)) return;
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null) return;
		GameObject effect = Instantiate(prefab);
		// Local values are kept on parenting; the world position is then set from the avatar's own
		// position plus the offset.
		effect.transform.SetParent(effectParent != null ? effectParent : transform, false);
		effect.transform.position = transform.position + emitOffset;
		effect.transform.localScale = Vector3.one * reactionParticleScale;
		// The effect removes itself after three seconds.
		Destroy(effect, 3f);
	}

	public void SetDrawOrder(int baseOrder)
	{
		for (int i = 0; i < models.Count; i++) models[i].SetDrawOrder(baseOrder);
	}

	public void SetSortingLayer(string sortingLayerName)
	{
		for (int i = 0; i < models.Count; i++) models[i].SetSortingLayer(sortingLayerName);
	}

	public void SetScale(float scale)
	{
		// Only x and y scale; z stays 1.
		transform.localScale = new Vector3(scale, scale, 1f);
	}

	public void SetReactionParticleScale(float scale)
	{
		reactionParticleScale = scale;
	}

	public void SetActiveShadow(bool isActive)
	{
		for (int i = 0; i < models.Count; i++) models[i].SetActiveShadow(isActive);
	}

	public void SetEffectParent(Transform parent)
	{
		effectParent = parent;
	}

	/// <summary>
	/// 指定レイヤーをアトラスの画像に戻す. isAllDirection が false なら今の向きのモデルだけ.
	/// </summary>
	public void SetPartsSpriteFromAtlas(List<LAYER> layers, bool isAllDirection)
	{
		for (int i = 0; i < models.Count; i++)
		{
			if (isAllDirection || models[i] == activeModel) models[i].SetPartsSpriteFromAtlas(layers);
		}
	}

	public void SetPartsSpriteToCurrentActiveDirection(LAYER layer, Sprite sprite)
	{
		if (activeModel != null) activeModel.SetPartsSprite(layer, sprite);
	}

	void ActivateModel()
	{
		activeModel = null;
		// If several models share the direction, the last one in the list wins.
		for (int i = 0; i < models.Count; i++)
		{
			if (models[i].direction == currentDirection) activeModel = models[i];
		}
		// Falls back to the first loaded model when the wanted direction was not loaded.
		if (activeModel == null && models.Count > 0) activeModel = models[0];
		// Exactly one loaded model ends up active, or none when nothing was loaded.
		for (int i = 0; i < models.Count; i++) models[i].SetActive(models[i] == activeModel);
	}
}
