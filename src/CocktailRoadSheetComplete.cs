/*
 * Plays a sheet-complete effect. Init wires the next button, stores the card and sheet number,
 * starts the avatar coroutine and plays the animation and sound. The coroutine instantiates the
 * avatar prefab under avatarParent, prepares it with a costume id built from the character id,
 * moves it to the UI layer and, after one second, starts a looping achievement animation facing
 * left-front. Tapping next passes the sheet number to the callback and then destroys this object.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CocktailRoadSheetComplete : PrefabBehaviour
{

	[SerializeField]
	private Transform avatarParent;

	[SerializeField]
	private GameObject prefabAvatarModelRoot;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private ButtonComponent btnNext;

	public UserCardData userCardData
	{
		get;
		private set;
	}

	private Action<int> callBack;

	private int currentSheetNum;

	public void Init(UserCardData userCardData, Action<int> callBack, int sheetNum, bool isLastSheet)
	{
		btnNext.BtnInit(new Action(OnTapNextBtn), ButtonComponent.Trigger.OnClick);
		this.userCardData = userCardData;
		currentSheetNum = sheetNum;
		this.callBack = callBack;
		// Starting the coroutine by string means the name must match the method exactly, and a
		// rename breaks it without a compile error.
		StartCoroutine("SetAvatarModelRoot");
		animator.Play("SheetComplete");
		AppMgrs.audio.PlaySe("se_sheetcomp", null, Cache.CACHE_TYPE.PANEL);
	}

	private IEnumerator SetAvatarModelRoot()
	{
		// Builds "1", the character id padded to three digits, then "001", e.g. charaId 12 gives
		// "1012001", which parses to 1012001.
		int costumeId = int.Parse(string.Format("1{0:D3}{1:D3}", userCardData.charaId, 1));
		GameObject objAvatar = PrefabInstantiate(avatarParent.gameObject, this.prefabAvatarModelRoot);
		AvatarModelRoot avatar = objAvatar.GetComponent<AvatarModelRoot>();
		avatar.gameObject.SetActive(true);
		avatar.Prepare(costumeId, null);
		UtilComponent.SetLayer(avatar.gameObject, DEFINE_APP.LAYERS.UI);
		avatar.SetSortingLayer(DEFINE_APP.SORTING_LAYERS.Main2D.ToString());
		avatar.SetDrawOrder(40);
		// Direction and animation are applied one second after Prepare.
		yield return new WaitForSeconds(1f);
		AvatarAnimationUnit anim = new AvatarAnimationUnit();
		anim.type = DEFINE_APP.AVATAR.ANIMATION.ACHIEVEMENT;
		anim.isLoop = true;
		avatar.SetDirection(DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT, anim);
	}

	private GameObject PrefabInstantiate(GameObject parent, GameObject src)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(src) as GameObject;
		// Resets the local transform so the avatar sits at the parent's origin at unit scale.
		gameObject.transform.parent = parent.transform;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		gameObject.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
		return gameObject;
	}

	public void OnTapNextBtn()
	{
		callBack(currentSheetNum);
		// The callback runs before Destroy, which takes effect at the end of the frame.
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
