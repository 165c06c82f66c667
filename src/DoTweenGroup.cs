using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a view's DoTweenElements together; the callback runs once all of them have finished
/// (at once when the list is empty).
/// </summary>
public class DoTweenGroup : MonoBehaviour
{
	public List<DoTweenElement> appearElementList = new List<DoTweenElement>();

	public void SetActive(bool isActive, Action callback = null, float delay = 0f)
	{
		var elements = new List<DoTweenElement>();
		if (appearElementList != null) {
			foreach (DoTweenElement element in appearElementList) {
				if (element != null) {
					elements.Add(element);
				}
			}
		}
		if (elements.Count == 0) {
			if (callback != null) {
				callback();
			}
			return;
		}
		int remaining = elements.Count;
		Action done = () => {
			remaining--;
			if (remaining == 0 && callback != null) {
				callback();
			}
		};
		foreach (DoTweenElement element in elements) {
			element.SetActive(isActive, done, delay);
		}
	}
}
