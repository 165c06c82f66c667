/*
 * Also runs in edit mode. Whenever the text string changes, it chooses oneLineAnchor if the text's
 * unwrapped preferred width is below widthMax, and multipleLineAnchor otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text の配置文字列が１行か複数行かで、配置をずらす処理を実装する.
/// </summary>
[ExecuteInEditMode]
public class UGUITextAlignmentComponent : MonoBehaviour {
    /// <summary>
    /// 許容する最大の幅.
    /// </summary>
    [SerializeField]
    public float widthMax;

    /// <summary>
    /// 一行時の配置.
    /// </summary>
    [SerializeField]
    public TextAnchor oneLineAnchor;

    /// <summary>
    /// 複数行時の配置.
    /// </summary>
    [SerializeField]
    public TextAnchor multipleLineAnchor;

    [SerializeField]
    private Text checkText;

    private string oldText = string.Empty;

    private void Update() {
        // The check runs only when the string changes, so changing widthMax or the font alone does
        // not re-align the text.
        if (checkText.text.Equals(oldText)) {
            return;
        }

        oldText = checkText.text;

        // A width equal to widthMax counts as multiple lines.
        if (checkText.preferredWidth < widthMax) {
            checkText.alignment = oneLineAnchor;
        } else {
            checkText.alignment = multipleLineAnchor;
        }
    }
}
