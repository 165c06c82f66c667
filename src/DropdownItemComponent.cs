using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item of an open DropdownComponent list. DropdownComponent gives each its index in list
/// order when the list opens, and the item takes the colour of its row (even or odd).
/// </summary>
public class DropdownItemComponent : MonoBehaviour
{
	[SerializeField] private Graphic background;
	[SerializeField] private Color evenColor = Color.white;
	[SerializeField] private Color oddColor = Color.white;

	public int index { get; private set; }

	public void Init(int index)
	{
		this.index = index;
		UtilComponent.SetGraphicColor(background, (index % 2 == 0) ? evenColor : oddColor);
	}
}
