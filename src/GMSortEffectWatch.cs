using UnityEngine;

/// <summary>
/// One-shot particle effect that destroys its own object as soon as it stops playing.
/// </summary>
public class GMSortEffectWatch : MonoBehaviour {

    private ParticleSystem part;

	// Use this for initialization
	void Start () {
        part = this.GetComponent<ParticleSystem>();
        part.Play();
	}
	
	// Update is called once per frame
	void Update () {
        bool isPlaying = part.isPlaying;
        if (!isPlaying)
        {
            Destroy(this.gameObject);
        }
	}

    public void SetPlayLevel(int lv)
    {
        
    }

}
