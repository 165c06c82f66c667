/*
 * Plays looping background music chosen by game state, and one-shot sound effects; BGMPlay needs
 * an AudioSource on the same object.
 */
using UnityEngine;
/* ゲーム内で使用する音楽処理 */
public class GMSolitaireAudio : MonoBehaviour {
    

    /* ゲーム内BGM */
    [SerializeField]
    private  AudioClip mainBGM;
    /* ボーナスステージBGM */
    [SerializeField]
    private AudioClip bonusBGM;
    /* SE */
    [SerializeField]
    private AudioClip se;

    //=======BGM関係
    public void BGMPlay(GMSolitaireConstant.Game gameStatus)
    {
        AudioSource audioSource = this.GetComponent<AudioSource>();
  
        if(audioSource.isPlaying)
        {
            audioSource.Stop();
        }

        // Any state other than MAIN or BONUS keeps the previous clip, which is then restarted.
        switch (gameStatus)
        {
            case GMSolitaireConstant.Game.MAIN:
                audioSource.clip = mainBGM;
                break;
            case GMSolitaireConstant.Game.BONUS:
                audioSource.clip = bonusBGM;
                break;
        }

        audioSource.loop = true; //ループするか
        audioSource.playOnAwake = true; //こっちにおまかせ
        audioSource.Play(); //再生
    }

    //================

    //=========SE関係

    public void SEPlay()
    {
        // PlayClipAtPoint plays through a temporary source at this object's position, so effects
        // don't stop the music.
        AudioSource.PlayClipAtPoint(se, this.transform.position);
    }


    //===========
}
