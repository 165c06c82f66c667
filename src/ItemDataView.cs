/*
 * Adds no members of its own to ItemInfoView.
 */
using UnityEngine;

public class ItemDataView : ItemInfoView
{
}
