/*
 * Short-lived effect object: Start plays the delete clip once through the attached AudioSource,
 * and Update adds up frame time and destroys the object once more than two seconds have passed.
 */
using UnityEngine;

public class GMMatchPuzzleParticle : MonoBehaviour {
    private float time;
    [SerializeField]
    private AudioClip audioDelete;

    private AudioSource audioSource;

	// Use this for initialization
	void Start () {
        audioSource = GetComponent<AudioSource>();
        PlayDeleteSound();
    }

	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        if (time > 2f)
        {
            Destroy(gameObject);
        }
	}

    public void PlayDeleteSound()
    {
        if (audioDelete == null)
        {
            return;
        }

        audioSource.loop = false;
        audioSource.clip = audioDelete;
        audioSource.Play();
    }
}
