/*
 * Scrolls a Text sideways inside a Mask when the string is wider than its rect. CreateMask must be
 * called before Start, unless a mask is set in the Inspector. Otherwise Start disables the
 * component. Update waits WAITTIME seconds, then moves the text left at MARQUEE_SPEED units per
 * second. Once it has moved its full preferred width, it snaps back to the start and waits again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 長いテキストを指定領域内でマーキーを掛ける.
/// </summary>
[RequireComponent(typeof(Text))]
public class UGUITextMarquee : MonoBehaviour {
    private const float MARQUEE_SPEED = 80f;

    /// <summary>表示位置で待つ時間.</summary>
    private const float WAITTIME = 1.0F;

    /// <summary>マーキーを停止位置.</summary>
    private const float MARGIN = 0f;

    [SerializeField]
    private Text text;

    [SerializeField]
    private Mask mask;

    /// <summary>位置決め用座標参照.</summary>
    private RectTransform rectTransform;

    /// <summary>初期位置(原点)の保存.</summary>
    private Vector2 initPosition;

    /// <summary>マーキー開始待ち用の経過時間.</summary>
    private float elapsedTime;

    /// <summary>
    /// Mask クラスを動作させるための、Mask を生成する.
    /// </summary>
    public void CreateMask() {
        if (mask != null) {
            return;
        }

        // use mask class
        text = GetComponent<Text>();

        // The new mask copies the text's anchored position and size and takes the text's place
        // under the old parent. The Image is added so the Mask has a graphic to clip with, and
        // that graphic is hidden.
        var obj = new GameObject("Mask");
        var m = obj.AddComponent<Mask>();
        m.showMaskGraphic = false;
        mask = m;

        obj.AddComponent<Image>();

        RectTransform rect = m.rectTransform;
        rect.anchoredPosition = text.rectTransform.anchoredPosition;
        rect.sizeDelta = text.rectTransform.sizeDelta;

        obj.transform.SetParent(text.transform.parent, false);
        // SetParent keeps the text's world position by default, so it stays in place under the
        // mask.
        text.transform.SetParent(obj.transform);
    }

    /// <summary>
    /// マーキー.
    /// </summary>
    private void Marquee() {
        var tempX = rectTransform.anchoredPosition.x - initPosition.x;
        // Example: with a preferredWidth of 300, the text moves until it is 300 units left of the
        // start, about 3.75 seconds at 80 units per second.
        if (tempX > -text.preferredWidth) {
            Vector3 pos = rectTransform.anchoredPosition;
            pos.x += -MARQUEE_SPEED * Time.deltaTime;
            rectTransform.anchoredPosition = pos;
        } else {
            rectTransform.anchoredPosition = initPosition;
            // Setting the timer to zero restarts the wait before the next scroll.
            elapsedTime = 0;
        }
    }

    // Use this for initialization
    private void Start() {
        if (mask == null) {
            // Without a mask the component is disabled, so Update never runs.
            this.enabled = false;
            return;
        }

        rectTransform = text.rectTransform;

        initPosition = rectTransform.anchoredPosition;

        // 可変サイズ 文字列が枠を超える可能性があるため
        text.horizontalOverflow = HorizontalWrapMode.Overflow;
    }

    // Update is called once per frame
    private void Update() {
        elapsedTime += Time.deltaTime;

        // 待ち時間が過ぎていない
        if (elapsedTime < WAITTIME) {
            return;
        }

        // isSmall is true when the text is wider than its rect. Text that fits is kept at its
        // starting position.
        bool isSmall = text.preferredWidth > rectTransform.sizeDelta.x;
        if (isSmall) {
            // マーキー
            Marquee();
        } else {
            rectTransform.anchoredPosition = initPosition;
        }
    }
}
