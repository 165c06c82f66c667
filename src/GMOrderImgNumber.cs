/*
 * Shows a number with one sprite per digit column and animates the object growing in. ChangeNumber
 * fills columns from the ones digit upward with the sprite name from nameTex for that digit, and
 * hides columns above the highest digit. Update waits timeDelay, then scales from 0 to 1 over
 * timeZoom ms with square-root easing, and then holds.
 */
using UnityEngine;

public class GMOrderImgNumber : MonoBehaviour {

	[SerializeField]
	private GameObject[] objNumColumn;
	[SerializeField]
	private string[] nameTex;
	[SerializeField]
	private int timeDelay;
	[SerializeField]
	private int timeZoom	= 500;

	private enum STEP {
		SETUP,
		DELAY,
		ZOOM,
		FIX,
	}

	private TimeCount tCount	= new TimeCount();

	private STEP step	= STEP.ZOOM;

	public void SetNumber( int num ) {
		ChangeNumber( num );
	}

	void Start () {
		this.step				= STEP.SETUP;
		this.tCount.Reset();
	}

	void Update () {

		switch( this.step ) {
		case STEP.SETUP:
			this.stepSetup();
			break;
		case STEP.DELAY:
			this.stepDelay();
			break;
		case STEP.ZOOM:
			this.stepZoom();
			break;
		case STEP.FIX:
			this.stepFix();
			break;

		}

	}

	private void stepSetup() {
		transform.localScale	= Vector3.zero;
		this.tCount.Reset();
		// A zero delay skips the DELAY step entirely.
		this.step	= timeDelay == 0 ? STEP.ZOOM : STEP.DELAY;
	}
	private void stepDelay() {
		int time	= this.tCount.Now;
		if( time >= this.timeDelay ) {
			this.step	= STEP.ZOOM;
			this.tCount.Reset();
		}
	}
	private void stepZoom() {
		int time	= this.tCount.Now;
		if( time >= timeZoom ) {
			this.step	= STEP.FIX;
			time		= this.timeZoom;
		}
		float scale	= (float)time / (float)this.timeZoom;
		scale		= Mathf.Sqrt( scale );
		transform.localScale	= Vector3.one * scale;
	}
	private void stepFix() {

	}



	private void ChangeNumber( int number ) {

		bool isZero	= true;

		int num		= number;

		// 1の位 10の位 100の位
		for( int i = 0; i < this.objNumColumn.Length; i++ ) {
			if( !isZero ) {
				// 使ってない桁は非表示
				this.objNumColumn[ i ].SetActive( false );
			}
			else {
				// For 42 with three columns: column 0 shows 2, column 1 shows 4, then num is 0 so
				// column 2 is hidden; 0 itself shows a single "0".
				int numNow	= num % 10;

				this.objNumColumn[ i ].SetActive( true );
				this.objNumColumn[ i ].GetComponent<SpriteAtlasUV>().spriteName = nameTex[ numNow ];

				// 切り捨てて次へ
				num	/= 10;
				// 残りが0なら以降の桁は表示しない
				if( num == 0 ) {
					isZero	= false;
				}
			}
		}
	}


}
