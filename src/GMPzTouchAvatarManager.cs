/*
 * Drives the avatar cards of the touch puzzle. Entry makes the next entering avatar smile, plays
 * its card animation forward and plays a combo voice. Exit makes each entered avatar sad, moves it
 * back to standby and plays its animation in reverse after a random delay. The index lists, cards
 * and models come from the base class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static DEFINE_APP;


public class GMPzTouchAvatarManager : MiniGameAvatarManagerBase
{
	#region MONOBEHAVIOR

	private Animation[] animations;

	private void Awake()
	{
		// Each card's Animation is looked up once here; a card without one stores null, which
		// PlayAnim skips.
		animations = new Animation[animCardArray.Length];
		for (int i = 0; i < animCardArray.Length; i++)
		{
			animations[i] = animCardArray[i].GetComponent<Animation> ();
		}
	}

	#endregion
	#region override method 
	protected override AVATAR.DIRECTION GetAvatarDirection(int index)
	{
		AVATAR.DIRECTION ret = AVATAR.DIRECTION.LEFT_FRONT;
		// Cards right of x = 0 face right front, and all others, x = 0 included, face left front.
		if(animCardArray[index].position.x > 0f)
		{
			ret = AVATAR.DIRECTION.RIGHT_FRONT;
		}
		return ret;
	}

	/// <summary>
	/// Entry.(go up)
	/// </summary>
	public override void Entry(int comboCount, Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> voices) {
		int index = GetEntryIndex();
		if (index >= 0)
		{
			avatarModelRootList[index].SetEmotion(AVATAR.EMOTION.SMILE, 4f);
			PlayAnim(index, false);
		}

		// With no free avatar the voice still plays for a random entered one; entryIndexes must
		// then hold at least one entry, or the lookup fails.
		if(index < 0)
		{
			index = entryIndexes[Random.Range(0, entryIndexes.Count)];
		}
		GameVoiceManager.PlayComboVoice(cards[index], comboCount, voices);
	}

	public override void Exit()
	{
		for (int i = 0; i < entryIndexes.Count; i++)
		{
			avatarModelRootList[entryIndexes[i]].SetEmotion(AVATAR.EMOTION.SAD);
			// Each avatar starts leaving after 0 to 0.5 seconds, so exits are staggered.
			StartCoroutine(DelayExit(entryIndexes[i], Random.Range(0f, 0.5f)));
			standbyIndexes.Add(entryIndexes[i]);
		}
		entryIndexes.Clear();
	}

	private IEnumerator DelayExit(int avatarIndex, float delay)
	{
		while (delay > 0f)
		{
			delay -= Time.deltaTime;
			yield return null;
		}
		PlayAnim(avatarIndex, true);
	}

	private void PlayAnim(int index, bool isReverse)
	{
		var anim = animations [index];
		if (anim != null)
		{
			// Reverse play starts at the clip end with speed -1, and ClampForever holds the final
			// pose after the clip ends.
			anim [anim.clip.name].time = isReverse ? anim.clip.length : 0f;
			anim [anim.clip.name].speed = isReverse ? -1f : 1f;
			anim [anim.clip.name].wrapMode = WrapMode.ClampForever;
			anim.Play ();
		}
	}
	#endregion
}
