using UnityEngine;

/// <summary>
/// One-shot particle effect: plays, and once it has stopped fires the callback (if any) and
/// destroys its own object.
/// </summary>
public class GMPuzzleEffectWatch : MonoBehaviour
{
	public delegate void OnFinishEffect();

	private ParticleSystem part;
	private OnFinishEffect callback;

	public void SetListener(OnFinishEffect callback)
	{
		this.callback = callback;
	}

	/// <summary>
	/// The erase chain depth of the unit that burst; as in GMSortEffectWatch, every level plays the
	/// same effect.
	/// </summary>
	public void SetPlayLevel(int lv)
	{
	}

	void Start()
	{
		part = GetComponent<ParticleSystem>();
		if(part != null)
		{
			part.Play();
		}
	}

	void Update()
	{
		if(part != null && part.isPlaying)
		{
			return;
		}
		if(callback != null)
		{
			callback();
		}
		callback = null;
		Destroy(gameObject);
	}
}
