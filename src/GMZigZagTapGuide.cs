/*
 * Flashes the guide text between red and white every 100 milliseconds and sets the slider to the
 * context's loopRate each frame. Kill defers destruction to the next Update, and SetContext must
 * be called before the first Update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GMZigZagTapGuide : MonoBehaviour {
    #region Inspector

    [SerializeField] GameObject objTxtGuide;
    [SerializeField] GameObject objSlider;

    #endregion

    int beginTime;
    int turn = 0;
    Color color;

    bool isDie = false;

    GMZigZagContext context;

    // Use this for initialization
    void Start () {
        color = objTxtGuide.GetComponent<Text>().color;
        beginTime = Environment.TickCount;
    }

	public void SetContext( GMZigZagContext context ) {
		this.context = context;
	}

	public void Kill() {
		isDie = true;
	}

    // Update is called once per frame
    void Update()
    {
        // スピードメーター
        objSlider.GetComponent<Slider>().value = context.loopRate;

        int currentTime = Environment.TickCount;

        if( isDie ) {
            Destroy ( gameObject );
            return;
        }

        // TickCount is in milliseconds; the color flips only after at least 100 have passed, and
        // timing restarts from the current tick.
        if( currentTime - beginTime < 100 ) return;
        beginTime = currentTime;
        color.r = 1.0f;
        // turn alternates between 0 and 1, giving red (1,0,0) and then white (1,1,1); alpha keeps
        // the text's starting value.
        color.g = 1.0f * turn;
        color.b = 1.0f * turn;
        turn = 1 - turn;
        objTxtGuide.GetComponent<Text>().color = color;
    }
}
