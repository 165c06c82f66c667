/*
 * Shows a combo count message and destroys its own object once timeShow has elapsed on its time
 * counter. SetCombo must be called before Start, because Start formats the text only once.
 */
using UnityEngine;
using UnityEngine.UI;

/*
	@ brief コンボ

	GMPuzzleComboクラス
 */
public class GMPuzzleCombo : MonoBehaviour
{
	[SerializeField]
	private GameObject	objComboMsg;

	private int	combo;
	[SerializeField]
	private int	timeShow = 500;

	private GMPuzzleTimeCount tcount = new GMPuzzleTimeCount();

	public GMPuzzleCombo()
	{
	}

	public void SetCombo( int combo )
	{
		this.combo = combo;
	}

	void Start()
	{
		objComboMsg.GetComponent<Text>().text = string.Format( "{0} Combo", combo );
		tcount.Reset();
	}

	void Update()
	{
		if( tcount.Now >= timeShow )
		{
			Destroy( gameObject );
		}
	}
}
