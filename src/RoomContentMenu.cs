using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メニューに配置するアイテムの情報
/// </summary>
public class RoomContentMenuItem {
    /// <summary>
    /// メニューボタンの種類
    /// </summary>
    public DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE type { get;private set; }
    /// <summary>
    /// ボタンの並び値
    /// </summary>
    public int sortPriority { get;private set; }
    /// <summary>
    /// ボタンを押した時の処理
    /// </summary>
    /// <returns>trueだと、メニューが閉じられる</returns>
    public Func<bool> onClick { get;private set; }
    
    /// <summary>
	/// コンストラクタ
	/// </summary>
    public RoomContentMenuItem(
        DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE type,
        int sortPriority,
        Func<bool> onClick)
    {
        this.type = type;
        this.sortPriority = sortPriority;
        this.onClick = onClick;
    }
}

/// <summary>
/// コンテンツメニュー
/// </summary>
public class RoomContentMenu : PrefabBehaviour {
	private const float ANIMATION_TIME = 0.3f;
	
    /// <summary>
	/// コンテンツ名テキストマスク
	/// </summary>
	[SerializeField]
	private Mask contentNameMask;
	/// <summary>
	/// コンテンツ名テキストマスク用マーキー
	/// </summary>
	[SerializeField]
	private UGUITextMarquee contentNameMarquee;
	/// <summary>
	/// コンテンツ名テキスト
	/// </summary>
	[SerializeField]
	private Text contentNameText;
	/// <summary>
	/// コンテンツ説明テキスト
	/// </summary>
	[SerializeField]
	private Text contentDetailText;
	/// <summary>
	/// ボタンアイテムの生成先
	/// </summary>
	[SerializeField]
	private Transform menuItemsParent;
	/// <summary>
	/// フェード用キャンバス
	/// </summary>
	[SerializeField]
	private CanvasGroup canvasGroup;

	/// <summary>
	/// ボタンリスト
	/// </summary>
	private List<RoomContentMenuButton> itemList;

    /// <summary>
	/// メニューが開かれているかどうか
	/// </summary>
	public bool isOpen { get; private set; }

    /// <summary>
	/// ボタンの表示順をコード上で設定する時のソートに用いる比較式
	/// </summary>
	private static Comparison<RoomContentMenuItem> comparison = delegate(RoomContentMenuItem a, RoomContentMenuItem b) {
		// Subtraction sorts ascending by sortPriority; lower values come first.
		return a.sortPriority - b.sortPriority;
	};

    /// <summary>
	/// メニューを開く
	/// </summary>
	/// <param name="items">ボタン情報</param>
	/// <param name="menuTitle">メニューに表示する名前</param>
	public void Open(List<RoomContentMenuItem> items, string menuTitle, bool isMarquee = true) {
		// itemList starts as an empty list, so the SetButtonSe call just below and the
		// other item methods can read it even when items is empty.
		itemList = new List<RoomContentMenuButton>();
		gameObject.name = "ContentMenu";
		SetTitleText(menuTitle, isMarquee);
		//ボタンの表示順を並び替え
		items.Sort(comparison);
		//ボタンの生成
		for(int i = 0; i < items.Count; i++) {
			RoomContentMenuButton button = Load<RoomContentMenuButton>("Prefabs/Parts/Room/RoomContentMenuButton", menuItemsParent);
			button.Show(null);
			button.Prepare(items[i], OnPushMenuButton);
			if(itemList == null) {
				itemList = new List<RoomContentMenuButton>();
			}
			itemList.Add(button);
		}
		// Storage buttons play their own cue, which also turns off the button's built-in SE so the
		// click does not play two sounds.
		SetButtonSe(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.STORAGE, "se_main_furniture_close");
		isOpen = true;
		StartCoroutine(Appear());
	}
	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close() {
		// Guarding on isOpen stops a second Close from starting another Hide coroutine and
		// destroying the object twice.
		if(!isOpen) { return; }
		isOpen = false;
		StartCoroutine(Hide());
	}

	/// <summary>
	/// 指定した項目が存在する際にクリック対応を設定
	/// </summary>
	public void SetEnabledItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE type, bool isEnabled) {
		for(int i = 0; i < itemList.Count; i++) {
			if(itemList[i].item.type == type) {
				itemList[i].SetEnabled(isEnabled);
			}
		}
	}

	/// <summary>
	/// 指定した項目のクリックSEを設定
	/// </summary>
	public void SetButtonSe(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE type, string seCueName) {
		for(int i = 0; i < itemList.Count; i++) {
			if(itemList[i].item.type == type) {
				itemList[i].SetClickSe(seCueName);
			}
		}
	}

	/// <summary>
	/// 指定した項目を消す
	/// </summary>
	public void RemoveItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE type) {
		RoomContentMenuButton item = null;
		for(int i = 0; i < itemList.Count; i++) {
			if(itemList[i].item.type == type) {
				item = itemList[i];
				break;
			}
		}
		if(item != null) {
			itemList.Remove(item);
			Destroy(item.gameObject);
		}
	}

	/// <summary>
	/// タイトルテキストを取得
	/// </summary>
	public string GetTitleText() {
		return contentNameText.text;
	}

    // コンテンツメニューを開いた際のコンテンツのタイトルの文言を更新
	public void SetTitleText(string title, bool isMarquee = true) {
		UtilComponent.SetLabel(contentNameText, title);
		UtilComponent.SetActive(contentNameMask, !string.IsNullOrEmpty(title));
		if (contentNameMarquee != null) {
			contentNameMarquee.enabled = isMarquee;
		}
		contentNameText.alignment = TextAnchor.MiddleCenter;
		if (isMarquee) {
			// Text wider than its box is left-aligned so the marquee scrolls from the start; text
			// that fits stays centred.
			if (contentNameText.preferredWidth > contentNameText.rectTransform.sizeDelta.x) {
				contentNameText.alignment = TextAnchor.MiddleLeft;
			}
		}
	}
	/// <summary>
	/// 説明テキストを設定
	/// </summary>
	public void SetDetailText(string detail) {
		UtilComponent.SetLabel(contentDetailText, detail);
		UtilComponent.SetActive(contentDetailText, !string.IsNullOrEmpty(detail));
	}
	/// <summary>
	/// メニューの表示
	/// </summary>
	private IEnumerator Appear() {
		float timer = 0f;
        // 開いている間、アニメーション時間をかけてフェードイン
		while(timer < ANIMATION_TIME && isOpen) {
			timer += Time.deltaTime;
			// Alpha rises linearly; with a 0.3 second duration, 0.15 seconds in gives 0.5.
			canvasGroup.alpha = (1f / ANIMATION_TIME) * timer;
			yield return null;
		}
		if(isOpen) {
			canvasGroup.alpha = 1f;
		}
		yield break;
	}

    /// <summary>
	/// メニューの非表示
	/// </summary>
	private IEnumerator Hide() {
		float timer = 0f;
        // 現在の透明度からフェードアウト
		float start = canvasGroup.alpha;
		while(timer < ANIMATION_TIME) {
			timer += Time.deltaTime;
			// Fades from the starting alpha to 0 linearly; a start of 0.5 drops to 0.25 after 0.15
			// seconds.
			canvasGroup.alpha = start - (start / ANIMATION_TIME * timer);
			yield return null;
		}
		canvasGroup.alpha = 0f;
        // メニューを破棄
		Destroy(gameObject);
		yield break;
	}

	/// <summary>
	/// ボタンが押されたら
	/// </summary>
	private void OnPushMenuButton(RoomContentMenuItem item) {
		// Clicks during the fade-out are ignored.
		if(!isOpen) { return; }
		// onClick returning true asks for the menu to close; false leaves it open.
		if(item.onClick()) {
			Close();
		}
	}
}
