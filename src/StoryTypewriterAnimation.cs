using UnityEngine;

/// <summary>
/// Typewriter used for the text-speed preview: Initialize() types its current line again from the
/// start (the line last given, else the text already on the label).
/// </summary>
public class StoryTypewriterAnimation : UguiTypewriterAnimation
{
	public void Initialize()
	{
		string text = fullText;
		if (string.IsNullOrEmpty(text)) {
			text = GetComponent<UnityEngine.UI.Text>().text;
		}
		Initialize(text, true);
	}
}
