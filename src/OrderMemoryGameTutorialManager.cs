using UnityEngine;
using System.Collections.Generic;

public class OrderMemoryGameTutorialManager : MonoBehaviour
{
	/// <summary>
	/// カットインの背景
	/// </summary>
	[SerializeField]
	GameObject objCutrianBg;

	/// <summary>
	/// オーダー矢印
	/// </summary>
	[SerializeField]
	GameObject objArrowsOrderCocktailParent;

	[SerializeField]
	GameObject objArrowOrderCocktail1;

	[SerializeField]
	GameObject objArrowOrderCocktail2;

	[SerializeField]
	GameObject objArrowOrderCocktail3;

	/// <summary>
	/// 次何を選べばいいのかを指示する矢印のまとめ
	/// </summary>
	[SerializeField]
	GameObject objArrowSelectCocktailsParent;

	/// <summary>
	/// 制限時間ゲージ指示矢印
	/// </summary>
	[SerializeField]
	GameObject objTimerGaugeArrowsParent;

	/// <summary>
	/// 必要なカクテルをタップするよう指示する矢印
	/// </summary>
	[SerializeField]
	GameObject objTapArrow1;

	[SerializeField]
	GameObject objTapArrow2;

	[SerializeField]
	GameObject objTapArrow3;

	[SerializeField]
	GameObject[] objTapArrowArray;

	/// <summary>
	/// 必要なカクテルをタップするよう指示する矢印のまとめ
	/// </summary>
	[SerializeField]
	GameObject objTapArrowsParent;

	/// <summary>
	/// 出力オーダーインデックス配列(小:出力順番配列の何番目か、大:何ウェーブ目か)
	/// </summary>
	public static int[] firstWaveOrderIndexArray = new int[] { 1, 5, 7 };
	/// <summary>
	/// Index lists per wave; each wave's index list and its ID list must have the same length.
	/// </summary>
	public static int[] secondWaveOrderIndexArray = new int[] { 1, 3, 5, 7 };
	public static int[][] waveOrderIndexArrayArray =
	{
		firstWaveOrderIndexArray,
		secondWaveOrderIndexArray,
	};

	/// <summary>
	/// オーダーに必要なカクテルのID(小:どのターンめか、大:何ウェーブ目か)
	/// </summary>
	public static int[] firstWaveOrderIdArray = new int[] { 1, 2, 3 };
	/// <summary>
	/// The second wave takes four orders, reusing ID 1 for the last one.
	/// </summary>
	public static int[] secondWaveOrderIdArray = new int[] { 1, 2, 3, 1 };
	public static int[][] waveOrderIdArrayArray =
	{
		firstWaveOrderIdArray,
		secondWaveOrderIdArray,
	};

	/// <summary>
	/// カクテルID
	/// </summary>
	public static int[] selectCocktailIdArray = new int[] { 1, 2, 3 };

	// <summary>
	/// 現在の指示オブジェクトをアクティブにする
	/// </summary>
	Dictionary<int,GameObject> objArrowHash = new Dictionary<int, GameObject>();

	int selectedOrderCount;

	/// <summary>
	/// ウェーブ数
	/// </summary>
	public int wave{ get; private set; }

	/// <summary>
	/// チュートリアルを止めるかどうか
	/// </summary>
	public bool isTutorialPause{ get; private set; }

	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		// Tap arrows are keyed by cocktail ID; objTapArrowArray needs at least three entries, and
		// the IDs must be distinct or Add throws.
		objArrowHash.Add( selectCocktailIdArray[ 0 ] , objTapArrowArray[ 0 ] );
		objArrowHash.Add( selectCocktailIdArray[ 1 ] , objTapArrowArray[ 1 ] );
		objArrowHash.Add( selectCocktailIdArray[ 2 ] , objTapArrowArray[ 2 ] );
	}

	/// <summary>
	/// オーダーIDをオーダー表示回数分取得
	/// </summary>
	/// <returns>The order identifier.</returns>
	public int GetOrderId()
	{
		// Incremented before reading, so the first call returns element 0; calling more times than
		// the wave has orders throws IndexOutOfRangeException.
		selectedOrderCount++;

		// wave indexes waveOrderIdArrayArray, so only waves 0 and 1 are valid.
		int[] idArray = waveOrderIdArrayArray[ wave ];
		int orderId = idArray[ selectedOrderCount - 1 ];
		return orderId;
	}

	/// <summary>
	/// 1Plus
	/// </summary>
	public void PlusWave()
	{
		// The order count restarts so the next wave begins at its first order.
		wave++;
		selectedOrderCount = 0;
	}
	/// <summary>
	/// Sets the arrows active for order cocktails.
	/// </summary>
	public void SetArrowsActiveForOrderCocktails( bool isActive = true )
	{
		// The parent is always turned on, even when hiding; only the three child arrows follow
		// isActive.
		objArrowsOrderCocktailParent.SetActive( true );
		objArrowOrderCocktail1.SetActive( isActive );
		objArrowOrderCocktail2.SetActive( isActive );
		objArrowOrderCocktail3.SetActive( isActive );
		// The tutorial is paused every time, including when this is called to hide the arrows from
		// the other setters.
		SetTutorialPause( true );
	}

	/// <summary>
	/// オーダー表示矢印アクティブ
	/// </summary>
	/// <param name="isActive">Is active.</param>
	public void SetArrowsActiveForSelectCocktails( bool isActive = true )
	{
		//オーダー表示矢印非アクティブ
		SetArrowsActiveForOrderCocktails( false );

		//カクテル矢印表示
		objArrowSelectCocktailsParent.SetActive( isActive );
	}

	/// <summary>
	/// 制限時間ゲージ矢印アクティブ
	/// </summary>
	public void SetArrowActiveForTimeLimitGauge( bool isActive = true )
	{
		//カクテル矢印非アクティブ
		SetArrowsActiveForSelectCocktails( false );

		//制限時間ゲージ矢印表示
		objTimerGaugeArrowsParent.SetActive( isActive );
	}

	/// <summary>
	/// 押すカクテルの矢印を表示する
	/// </summary>
	/// <param name="index">Index.</param>
	public void ShowCocktailTapInstruction( int index )
	{
		//タップするカクテル表示
		objTapArrowsParent.SetActive( true );

		//表示するカクテルアイコン
		foreach( var pair in objArrowHash ){
			// Only the arrow whose cocktail ID equals index is shown; an unknown index hides them
			// all.
			UtilComponent.SetActive( pair.Value , pair.Key == index );
		}
	}

	/// <summary>
	/// 指示矢印を非表示にする
	/// </summary>
	public void HideInstructions()
	{
		//タップ矢印非アクティブ
		objTapArrowsParent.SetActive( false );

		//オーダーの矢印非アクティブ
		objArrowsOrderCocktailParent.SetActive( false );

		//制限時間ゲージ矢印非アクティブ
		objTimerGaugeArrowsParent.SetActive( false );

		//あとなに選ぶの矢印非アクティブ
		objArrowSelectCocktailsParent.SetActive( false );
	}

	/// チュートリアルを止めるかどうか
	public void SetTutorialPause( bool isPause )
	{
		this.isTutorialPause = isPause;
	}
}
