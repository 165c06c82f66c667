/*
 * Plays all of the minigame's audio through one AudioSource. Background music is the source's
 * clip, started in Start, while effects use PlayOneShot. setInvinsibleBGM and PlayFloatSound
 * return without playing anything.
 */
using UnityEngine;

public class GMFlappySoundMgr : MonoBehaviour
{
    [SerializeField] AudioSource audioSource;
    [SerializeField] AudioClip bgmSound;        //  BGM
    [SerializeField] AudioClip bgmInvinsibleSound; //    InvinsibleAlternative

    [SerializeField] AudioClip playerDamagedSound;
    [SerializeField] AudioClip coinSound;
    [SerializeField] AudioClip floatSound;
    [SerializeField] AudioClip hpRecoverySound;
    [SerializeField] AudioClip gameOverSound;
    [SerializeField] AudioClip invinsibleSound;
    

    // Use this for initialization
    void Awake ()
    {
    }

    void Start ()
    {
        setBGM();

    }

    public void setBGM()
    {
        audioSource.clip = bgmSound;
        // Play restarts the music from the beginning, so calling setBGM again while the music is
        // playing starts it over.
        audioSource.Play();
    }

    public void stopBGM()
    {
        // The clip is put back to the normal BGM before stopping, so a later Play resumes the
        // normal track.
        audioSource.clip = bgmSound;
        audioSource.Stop();
    }

    public void setInvinsibleBGM()
    {
        return;
    }

    public void PlayCoinSound()
    {
        // PlayOneShot layers the effect over the music without replacing the source's clip, so the
        // BGM keeps playing.
        audioSource.PlayOneShot( coinSound );
    }

    public void PlayFloatSound()
    {
        return;
    }

    public void PlayDamagedSound()
    {
        audioSource.PlayOneShot(playerDamagedSound);
    }

    public void PlayHPRecoverSound()
    {
        audioSource.PlayOneShot(hpRecoverySound);
    }

    public void PlayGameOverSound()
    {
        audioSource.PlayOneShot(gameOverSound);
    }

    public void PlayInvinsibleSound()
    {
        audioSource.PlayOneShot( invinsibleSound );
    }

    // Update is called once per frame
    void Update () {
		
	}
}
