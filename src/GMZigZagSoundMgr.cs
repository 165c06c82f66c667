using UnityEngine;

public class GMZigZagSoundMgr : MonoBehaviour {

    AudioSource audioSource;
    [SerializeField] AudioClip coinAudioClip;

    // Use this for initialization
    void Start () {
        // AudioSource is fetched in Start, so calling PlayCoinSound before Start throws.
        audioSource = this.GetComponent<AudioSource>();
    }
    // Update is called once per frame
    void Update () { }

    public void PlayCoinSound () {
        // コイン取得SE再生
        audioSource.PlayOneShot ( coinAudioClip );
    }
}
