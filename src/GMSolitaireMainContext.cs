using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// メインコンテキスト　（メインスクリプトから生成する　メインスクリプトが生成しないやつ◯）
/// </summary>
public class GMSolitaireMainContext {
	/// <summary>
	/// Per-game shared state that the panel, UI manager and card setup all read.
	/// </summary>
	private GMSolitaireAudio gameAudio;
	private GMSolitaireConstant.Game gameStatus;
	private List<GameObject> treasureChestParentList = new List<GameObject>();
	private bool isTreasureChestOpen;
	private bool isBonusStagePlay;
	private int treasureChestOpenNum;
	private GameDifficultyData difficultyData = new GameDifficultyData();

	private int score;
	private int numberOfTurns;
	private int comboNumber;

	private GMSolitaireMainPanel main;

	/// <summary>
	///  オーディオ管理を設定、取得をする
	/// </summary>
	/// <value>The game audio.</value>
	public GMSolitaireAudio GameAudio {
		set {gameAudio = value;}
		get {return gameAudio;}
	}
	/// <summary>
	/// 今現在のゲームステートを渡す
	/// </summary>
	/// <value>The game status.</value>
	public GMSolitaireConstant.Game GameStatus {
		set {gameStatus = value;}
		get {return gameStatus;}
	}
	
	
	/// <summary>
	///  ポーズをしているのかどうかのフラグを返す
	/// </summary>
	/// <value><c>true</c> if is pause; otherwise, <c>false</c>.</value>
	public bool isPause{ private set; get;}
	
	/// <summary>
	/// ボーナスステージの開始時と終了時のフラグにして使用する
	/// </summary>
	/// <value><c>true</c> if is bonus stage play; otherwise, <c>false</c>.</value>
	public bool IsBonusStagePlay{
		set {isBonusStagePlay = value;}
		get {return isBonusStagePlay;}
	}
	/// <summary>
	/// ボーナスステージに行く時に移動する先のオブジェクトリスト
	/// </summary>
	/// <value>The treasure chest parent list.</value>
	public List<GameObject> TreasureChestParentList {
		get {return treasureChestParentList;}
	}
	
	/// <summary>
	///  宝箱を開けた総数もここで管理してる
	/// </summary>
	/// <value>The treasure chest open number.</value>
	public int TreasureChestOpenNum{
		// The setter adds the value to the running total, so assigning 1 counts one more chest
		// rather than setting the total to 1.
		set {treasureChestOpenNum += value;}
		get {return treasureChestOpenNum;}
	}
	
	/// <summary>
	/// 宝箱を開けてるかどうかのフラグ
	/// </summary>
	/// <value><c>true</c> if is treasure chest open; otherwise, <c>false</c>.</value>
	public bool IsTreasureChestOpen{
		set {isTreasureChestOpen = value;}
		get {return isTreasureChestOpen;}
	}
	public GameDifficultyData getDifficultyData{
		get {return difficultyData;}
	}

	public GMSolitaireMainPanel Main {
		get {return main;}
		set {main = value;}
	}

	public int Score{
		get {return score;}
		set {score = value;}
	}
	public int NumberOfTurns{
		get {return numberOfTurns;}
		set {numberOfTurns = value;}
	}

	public int ComboNumber{
		get {return comboNumber;}
		set {comboNumber = value;}
	}




	public void SetPauseFlg(bool value) {
		isPause = value;
	}

	public GameObject SetTreasureChestParentObject{
		// Write-only; each assignment appends one more parent object.
		set {treasureChestParentList.Add(value);}
	}
}

public class GameDifficultyData{
	public GMSolitaireConstant.GameDifficulty difficulty;
	public int deckNum;
	public int fieldNum;
	/// <summary>
	/// MAX stands for no suit being excluded.
	/// </summary>
	public GMSolitaireCard.Suit articleNotToNeed = GMSolitaireCard.Suit.MAX;
}
