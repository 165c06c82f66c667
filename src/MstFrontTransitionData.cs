/*
 * Holds one transition master row, filled from an AppData record by SetData as soon as it is
 * constructed. When the page column is non-empty it is parsed as JSON into pageParam; otherwise
 * pageParam keeps its current value. The external title and URL come from column names built from
 * a platform suffix that is fixed to android. For example, webUrl is always read from
 * web_url_android.
 */
using System.Collections.Generic;

/// <summary>
/// 遷移マスター
/// </summary>
public class MstFrontTransitionData : MstBaseData
{
	public MstFrontTransitionData( AppData appData ) { SetData(appData); }

	public int transitionID						{ get; private set; }	//< 遷移ID
	public  DEFINE_APP.TRANSITION_TYPE transitionType
												{ get; private set; }	//< 遷移種別
	public string transitionName				{ get; private set; }	//< 遷移名

	public AppData pageParam					{ get; private set; }	//< 遷移先ページ指定情報
	public string webTitle						{ get; private set; }	//< 外部遷移先タイトル
	public string webUrl						{ get; private set; }	//< 外部遷移先URL
	public List< int > otherUnlockId			{ get; private set; }	//< その他解放ID

	// マスター情報からパラメーターをセットする
 	public override void SetData( AppData data )
	{
		transitionID		= (int)data[ "transition_id" ];
		// transition_type is read as an int and then cast to the enum, and C# allows a value
		// outside the enum's members to be cast without error.
		transitionType		= (DEFINE_APP.TRANSITION_TYPE)(int)data[ "transition_type" ];
		transitionName		= (string)data[ "transition_name" ];

		string pageStr		= (string)data[ "page" ];
		if( !string.IsNullOrEmpty( pageStr ) )
		{
			pageParam		= MiniJsonData.Deserialize( pageStr );	
		}
		string platformTag	= "";

		platformTag			= "android";	//< バグチケット#893 対処
		// IOSゲームから実行しても、Android端末でトーク情報が表示されてしまうので、ホーム画面の実行環境から固定する
		webTitle			= (string)data[ string.Format( "web_title_{0}", platformTag ) ];
		webUrl				= (string)data[ string.Format( "web_url_{0}", platformTag ) ];
	}
}
