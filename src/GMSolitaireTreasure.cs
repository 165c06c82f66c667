/*
 * Animates a treasure object through a frame-driven state machine once ActionStart is called. It
 * waits 0.2 seconds, fades the SpriteRenderer alpha in, then reparents itself and tweens with
 * iTween to the local origin of the object given through SetParent. When the tween finishes, it
 * clears its own animation flag and the main panel's treasure-animation flag. SetMain and
 * SetParent must be assigned before the MOVE state is reached, because Move and AnimationEnd
 * dereference them.
 */
using UnityEngine;

public class GMSolitaireTreasure : GMSolitaireMonoBehaviourBase
{
    private enum TreasureAction
    {
        DELAY,         // 待機
        FADE_IN,       // フェードイン中
        MOVE,          // 移動中
        END            // アクション終了
    }

    private Vector3 movePoint;
    private TreasureAction status = TreasureAction.DELAY;
    private GameObject parent;
    private bool isAnimation = false;
    private bool isDelay = false;

    private GMSolitaireMainPanel main;

    public GMSolitaireMainPanel SetMain { set { this.main = value; } }
    public GameObject SetParent { set { this.parent = value; } }
    public bool GetIsActionFlg { get { return isAnimation; } }



    private void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isAnimation == true)
        {
            switch (status)
            {
                case TreasureAction.DELAY:
                    // isDelay stops Delay from scheduling another Invoke on every frame while the
                    // 0.2 second timer is pending.
                    if (isDelay == true)
                    {
                        break;
                    }
                    Delay();
                    break;
                case TreasureAction.FADE_IN:
                    FadeInAction();
                    break;
                case TreasureAction.MOVE:
                    Move();
                    break;
                case TreasureAction.END:
                    break;
            }
        }
    }

    /// <summary>
    /// ディレイ終了タイマー
    /// </summary>
    public void Delay()
    {
        Invoke("DelayEnd", 0.2f);
        isDelay = true;
    }

    /// <summary>
    /// ディレイ終了
    /// </summary>
    public void DelayEnd()
    {
        isDelay = false;
        status = TreasureAction.FADE_IN;
    }
    
    
    /// <summary>
    /// Treasureアクションスタート　
    /// </summary>
    public void ActionStart()
    {
        isAnimation = true;
        
    }

    /// <summary>
    /// αの処理
    /// </summary>
    private void FadeInAction()
    {
        // Alpha rises by 0.01 per frame, so from 0 it takes about 100 frames; the check comes
        // before the increment, so one more step is added on the frame the state switches.
        if (GetComponent<SpriteRenderer>().color.a >= 1)
        {
            status = TreasureAction.MOVE;
        }

        float r = (this.GetComponent<SpriteRenderer>().color.a + 0.01f);
        Color c = this.GetComponent<SpriteRenderer>().color;
        c.a = r;
        this.GetComponent<SpriteRenderer>().color = c;
    }

    /// <summary>
    /// Treasureの移動処理
    /// </summary>
    private void Move()
    {
        // Status leaves MOVE only in AnimationEnd, so this runs on each frame until the tween's
        // oncomplete fires.
        this.gameObject.transform.parent = parent.transform;
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
        iTween.MoveTo(this.gameObject, iTween.Hash
        (
            "x", 0f,
            "y", 0f,
            "z", 1f,
            "time",0.5f,
            "isLocal",true,
            "oncomplete", "AnimationEnd"
        ));
    }

    /// <summary>
    /// iTween calls this through the "oncomplete" message name, so the method name must match that
    /// string.
    /// </summary>
    private void AnimationEnd()
    {
        isAnimation = false;
        main.SetIsTreasureAnimation = false;
        status = TreasureAction.END;
    }
}
