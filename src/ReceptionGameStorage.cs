/*
 * Saves, loads and clears suspend data for the reception mini-game in the break key-value cache,
 * keyed by the panel id that each IReceptionGameStorage reports. A save asks the game for its own
 * AppData, adds a common block describing the current session, and then stores it. A load hands
 * the stored data back to the game's SetTemporaryData. Saving does nothing during the tutorial.
 */
using static DEFINE_APP;

/// <summary>
/// 受付ミニゲーム
/// </summary>
public partial class ReceptionGameStorage
{
	/// <summary>
	/// 受付ミニゲーム一時保存インターフェイス
	/// </summary>
	public interface IReceptionGameStorage
	{
		/// <summary>
		/// パネルIDを取得する
		/// </summary>
		PANEL_ID GetMainPanelId();

		/// <summary>
		/// 中断データ保存用データ取得
		/// </summary>
		AppData GetSaveData();

		/// <summary>
		/// 中断データ読込
		/// </summary>
		/// <param name="loadData"></param>
		/// <returns>読込可能か</returns>
		bool SetTemporaryData( AppData loadData );
	}

    /// <summary>
    /// データを保存する
    /// </summary>
    public static void DataSave( IReceptionGameStorage data, int status, RECEPTION.CUSTOMER customerType, int score = 0 )
    {
        if( AppMgrs.tutorial.isTutorial ){ return; }
		// GetSaveData is called first, so the common block is written into the game's own data
		// object before that object is stored.
		AppData bookData = SetBreakData( data.GetSaveData(), status, customerType, score );
        Cache.kvsBreak.SetMiniGameTemporarySaveData( data.GetMainPanelId(), bookData );
    }

    /// <summary>
    /// データを読み込む
    /// </summary>
    public static void DataLoad( IReceptionGameStorage data )
	{
        // The bool returned by SetTemporaryData is not used here.
        data.SetTemporaryData( Cache.kvsBreak.GetMiniGameTemporarySaveData( data.GetMainPanelId() ) );
	}

    /// <summary>
    /// 受付ミニゲームに一時保存されているデータをリセットする
    /// </summary>
    public static void DataReset( IReceptionGameStorage data )
    {
        Cache.kvsBreak.ClearTemporarySaveData( data.GetMainPanelId() );
    }
	
	/// <summary>
    /// パネルIDを指定して、一時保存されているデータをリセットする
    /// </summary>
    public static void DataReset( PANEL_ID panelId )
    {
        // This overload clears a panel's saved data without needing a game instance.
        Cache.kvsBreak.ClearTemporarySaveData( panelId );
    }

    /// <summary>
    /// 一次保存データが存在しているか
    /// </summary>
    /// <returns></returns>
    public static bool IsExistTemporarySaveData( IReceptionGameStorage data )
    {
        return Cache.kvsBreak.IsMiniGameTemporarySaveData( data.GetMainPanelId() );
    }

	/// <summary>
	/// 中断データ設定
	/// </summary>
	/// <param name="data"></param>
	/// <param name="status"></param>
	/// <returns></returns>
	private static AppData SetBreakData( AppData data, int status, RECEPTION.CUSTOMER customerType, int score )
	{
		// The common block needs the selected customer from the current panel controller. If the
		// current panel is not a ReceptionGameBasePanelController, the game data is stored without
		// the common block.
		ReceptionGameBasePanelController receptionGameBasePanelCtrlObj = AppMgrs.page.currentPanelCtrl as ReceptionGameBasePanelController;
		if (receptionGameBasePanelCtrlObj == null){ return data; }

		TreeData info = TreeData.Map;

		//ミニゲームID
		info["minigame_id"]    = (TreeData)receptionGameBasePanelCtrlObj.context.selectedCustomer.minigameId;
		//ゲーム状態
		info["game_status"]	   = (TreeData)status;
		//ゲームスコア
		info["game_score"]	   = (TreeData)score;
		//目的のお客のNOを取得して保存
		info[ "customer_type"] = (TreeData)(int)customerType;
		// Any existing common entry in the game's data is replaced.
		data["common"]		   = info;

		return data;
	}
}
