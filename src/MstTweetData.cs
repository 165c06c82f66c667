/// <summary>
/// ツイートマスター
/// </summary>
public class MstTweetData : MstBaseData
{
	/// <summary>
	/// Fills the post from its master row when constructed.
	/// </summary>
	public MstTweetData( AppData data ) { SetData(data); }

	public int tweetId { get; private set; } 	// ツイートID
	public string title { get; private set; }	// タイトル

	/// <summary>
	/// 台詞
	/// </summary>
	public string body { get; private set; }    // 台詞

	/// <summary>
	/// イメージパス
	/// </summary>
	public string imagePath { get; private set; }    // イメージパス


	// マスター情報からパラメーターをセットする
 	public override void SetData( AppData missionParam )
    {
		// The row passed in must hold all four columns; a missing key fails the cast here.
		tweetId				= (int	)missionParam[ "tweet_id"	];		
		title				= (string)missionParam[ "title"		];
		body				= (string)missionParam[ "body"		];
		imagePath			= (string)missionParam[ "image_path"];
    }

}
