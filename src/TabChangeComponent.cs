/*
 * Keeps one tab active: ChangeTab turns each button on only at the matching index and records that
 * index. An out-of-range index turns all tabs off but is still stored, and currentIndex starts at
 * -1.
 */
using System;
using UnityEngine;

public class TabChangeComponent : MonoBehaviour
{

	[SerializeField]
	public TabButtonComponent[] tabButtons;

	private int _currentIndex = -1;

	public int currentIndex
	{
		get
		{
			return _currentIndex;
		}
		private set
		{
			_currentIndex = value;
		}
	}

	public void ChangeTab(int index)
	{
		for (int i = 0; i < tabButtons.Length; i++)
		{
			tabButtons[i].Toggle(i.Equals(index));
		}
		currentIndex = index;
	}

	public void SetTabButtons(TabButtonComponent[] tabButtons)
	{
		this.tabButtons = tabButtons;
	}
}
