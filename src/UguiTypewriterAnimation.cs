using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types a line into the Text on the same object, one visible character every TypewriterSpeed
/// seconds. Rich-text tags are copied whole and not counted as characters.
/// </summary>
[RequireComponent(typeof(Text))]
public class UguiTypewriterAnimation : MonoBehaviour
{
	/// <summary>Seconds per character (DEFINE_APP.OPTION.GetTextSpeed).</summary>
	public float TypewriterSpeed = 0.055555552f;

	protected string fullText = string.Empty;

	private Text label;

	private float elapsed;

	private bool isTyping;

	private Text Label {
		get {
			if (label == null) {
				label = GetComponent<Text>();
			}
			return label;
		}
	}

	/// <summary>
	/// Starts a line. Without animation the whole line shows at once and IsEnd is true at once.
	/// </summary>
	public void Initialize(string text, bool isAnimation = true)
	{
		fullText = text ?? string.Empty;
		elapsed = 0f;
		isTyping = isAnimation && fullText.Length > 0;
		Label.text = isTyping ? string.Empty : fullText;
	}

	/// <summary>True once the whole line shows (or nothing is being typed).</summary>
	public bool IsEnd()
	{
		return !isTyping;
	}

	/// <summary>Stops typing and shows the whole line.</summary>
	public void ShowAllText()
	{
		isTyping = false;
		Label.text = fullText;
	}

	private void Update()
	{
		if (!isTyping) {
			return;
		}
		elapsed += Time.deltaTime;
		int count = TypewriterSpeed > 0f ? (int)(elapsed / TypewriterSpeed) : int.MaxValue;
		string shown = Cut(fullText, count);
		if (shown.Length >= fullText.Length) {
			ShowAllText();
			return;
		}
		Label.text = shown;
	}

	/// <summary>The start of text holding count visible characters, tags kept whole.</summary>
	public static string Cut(string text, int count)
	{
		int i = 0;
		int visible = 0;
		while (i < text.Length) {
			if (text[i] == '<') {
				int close = text.IndexOf('>', i);
				if (close > i) {
					i = close + 1;
					continue;
				}
			}
			if (visible >= count) {
				break;
			}
			visible++;
			i++;
		}
		return text.Substring(0, i);
	}
}
