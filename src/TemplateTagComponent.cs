/*
 * Stores a version and a tagTemplate string. FormerlySerializedAs keeps values saved under the old
 * name tag.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TemplateTagComponent : MonoBehaviour
{
	[SerializeField]
	private int version;

	[FormerlySerializedAs("tag")]
	public string tagTemplate;
}
