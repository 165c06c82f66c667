/*
 * Starts the ParticleSystem on the same GameObject on the first frame, then destroys the
 * GameObject once the system stops playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMPzTouchEffectWatcher : MonoBehaviour
{
    ParticleSystem  particle;
	void Start()
	{
	}
	void Update ()
    {
		if (particle == null)
		{
			particle = GetComponent<ParticleSystem>();
			particle.Play();
		}
		else
		{
			if (!particle.isPlaying)
			{
				Destroy(gameObject);
			}
		}
	}

}
