/*
 * Displays one puzzle piece whose game state lives in a GMPuzzleUnitInfo. SetInfo links the two
 * and sets the sprite, and UpdateProgress places the object on the context's track at the info's
 * progress and keeps the track direction in vecStream. RemoveUnit unlinks the info from its list
 * at once and marks the object, so the next Update spawns a burst particle and destroys it. Every
 * frame also hides the image while progress is negative and toggles the skill mark.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GMPuzzle unit.
/// </summary>
public class GMPuzzleUnit : MonoBehaviour {
	//---------------------------------------------
	//  public property.
	//---------------------------------------------
	public Vector3 vecStream
	{
		get;
		private set;
	}

	/// <summary>
	/// Sets the info.
	/// </summary>
	/// <param name="info">Info.</param>
	public void SetInfo(GMPuzzleUnitInfo info)
	{
		infoUnit = info;
		GetComponent<SpriteAtlasUV>().spriteName = infoUnit.spriteName;
	}

	/// <summary>
	/// Gets the info.
	/// </summary>
	/// <returns>The info.</returns>
	public GMPuzzleUnitInfo GetInfo()
	{
		return infoUnit;
	}

	public float GetProgress()
	{
		return infoUnit.nowProgress;
	}

    /// <summary>
    /// Updates the progress.
    /// </summary>
    public void UpdateProgress()
	{
		Vector3 vecStream;

		// GetPosition returns the local position for the progress and writes the direction into a
		// local, which is then copied to the property, because a property cannot be passed as out.
		transform.localPosition = infoUnit.context.Track.GetPosition(infoUnit.nowProgress, out vecStream);
		this.vecStream = vecStream;
	}

	/// <summary>
	/// Removes the unit.
	/// </summary>
	public void RemoveUnit(int lv = 0)
	{
		// The info leaves the linked list immediately, while this GameObject lives until the next
		// Update handles STEP.REMOVE.
		infoUnit.RemoveUnit();
		dieLevel = lv;
		step = STEP.REMOVE;
	}

	public void ShowCombo(int combo)
	{
		// A single hit is not a combo, so ShowCombo returns for any value below 2.
		if (combo < 2)
		{
			return;
		}
		var obj = GameObject.Instantiate<GameObject> (prefabCombo);
		// The combo image is parented to this unit's parent, not to the unit, so destroying the
		// unit does not take the image with it.
		obj.transform.parent = transform.parent;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;

		var comp = obj.GetComponent<GMPuzzleCombo> ();
		comp.SetCombo (combo);
	}
	//---------------------------------------------
	//  private Unity method.
	//---------------------------------------------
	private void Start()
	{
		showColor = GetComponent<Image> ().color;
		is_mark_prev = false;
	}

	private void Update()
	{
		switch (step)
		{
		case STEP.WAIT:
			break;

		case STEP.REMOVE:
			{
				//  delete burst particle and unit.
				var obj = GameObject.Instantiate<GameObject> (prefabParticle);
				obj.transform.parent = null;
				// The particle has no parent, so the local position becomes a world one: the
				// unit's local position is divided by 360 and z is flattened, e.g. (720, 360, 5)
				// becomes (2, 1, 0).
				Vector3 vec = transform.localPosition / 360f;
				vec.z = 0f;
				obj.transform.localPosition = vec;
				obj.transform.localScale = Vector3.one;
				obj.transform.localRotation = Quaternion.identity;
				obj.GetComponent<GMPuzzleEffectWatch>().SetPlayLevel(dieLevel);
				GameObject.Destroy(gameObject);
			}
			break;
		}

		//-------------------------------
		//Update color, if negative progress is hide
		bool is_show_role = infoUnit.nowProgress >= 0f;
		GetComponent<Image>().color = is_show_role ? showColor : hideColor;

		bool is_show = is_show_role && infoUnit.isSkill;
		objSkillMark.SetActive(is_show);
		// The mark sprite is refreshed only when visibility changes, e.g. the frame the mark first
		// appears.
		if (is_show != is_mark_prev)
		{
			objSkillMark.GetComponent<SpriteAtlasUV>().spriteName = infoUnit.skillName;
		}
		is_mark_prev = is_show;
	}

	//---------------------------------------------
	//  incspector field.
	//---------------------------------------------
	[SerializeField, TooltipAttribute("スキル表示オブジェクト")]
	private GameObject		objSkillMark;

	[SerializeField, TooltipAttribute("消滅パーティクル")]
	private GameObject		prefabParticle;

	[SerializeField, TooltipAttribute("コンボイメージ")]
	private GameObject		prefabCombo;

	//---------------------------------------------
	//  private field.
	//---------------------------------------------
	public GMPuzzleUnitInfo 	infoUnit;
	private int		dieLevel;
	private Color	hideColor = new Color(0f, 0f, 0f, 0f);
	private Color	showColor;
	private STEP	 step;
	private bool is_mark_prev;

	private enum STEP
	{
		WAIT,
		REMOVE
	}
}
