/*
 * Shows one active mark per miss in the context: mark i is active while i is below context.Miss.
 * The marks are redrawn only when the count differs from the last one drawn. SetContext must be
 * called before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderMissCount : MonoBehaviour {

	[SerializeField]
	private GameObject[] objMark;

	private GMOrderContext context;

	private int cntPrev;

	public void SetContext( GMOrderContext context ) {
		this.context = context;
	}

	private void Start () {
		UpdateMark( context.Miss );
	}

	private void Update (){
		if ( this.cntPrev != context.Miss ) {
			UpdateMark( context.Miss );
		}
	}

	private void UpdateMark( int miss ) {
		for ( int i=0; i<objMark.Length; ++i){
			objMark[i].SetActive( i < miss );

			// ミスしたタイミングで演出する場合は、i >= miss のタイミングで
			if ( i >= miss ) {
				this.KickAnim ( objMark[i] );
			}
		}
		cntPrev = miss;
	}

	private void KickAnim( GameObject obj ) {
		// アニメーション
	}

}
