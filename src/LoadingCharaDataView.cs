/*
 * Cycles through six character master entries on the loading screen, switching every eight seconds
 * or on button and swipe input. Navigation from the base class only records a direction and fires
 * an animator trigger. While the animator is outside its wait state isProcess is true, so further
 * navigation is ignored until the switch animation settles. The tab highlight, image and profile
 * text are refreshed by AnimSetCharaView.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingCharaDataView : AutoChangeDataListView<MstCharaData>
{
	/// <summary>キャラクターカード</summary>
	[SerializeField] private CharaDataView	charaDataView;
	[SerializeField] private GameImageView	gameImageView;
	[SerializeField] private ButtonComponent	btnPrev;
	[SerializeField] private ButtonComponent	btnNext;
	[SerializeField] private Text			txtProfile;
	[SerializeField] private Animator		anim;

	[Header("Swipe")]
	[SerializeField] private SwipeContents	swipeCard;

	/// <summary>前回表示していた番号</summary>
	private int old;
	/// <summary>表示位置タブ</summary>
	[SerializeField] private List<GameObject>	tabs = new List<GameObject>();
	/// <summary>左方向への切り替えか</summary>
	private bool isDirectionLeft = true;

	/// <summary>data更新間隔</summary>
	protected override float autoChangeTime
	{
		get { return 8f; }
	}

	/// <summary>
	/// 処理中か
	/// アニメーション終了待ちの間処理中になる
	/// </summary>
	public override bool isProcess
	{
		// This is true in any layer-0 state other than LoadCharaWait, which makes the base OnNext
		// and OnPrev return early; the timer is not reset then, so Update retries on each frame
		// until the wait state returns.
		get { return ! anim.GetCurrentAnimatorStateInfo(0).IsName("LoadCharaWait") ; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(bool isActive)
	{
		if ( ! isActive )
		{
			return;
		}

		TimeReset();

		// The list is built only on the first active Init; later calls just restart the timer,
		// keeping the current index and not registering the buttons or swipe again.
		if ( null == dataList )
		{
			// Master entries are looked up by keys 1 through 6, and the resulting index 0 to 5 is
			// used on tabs, so tabs needs at least six elements.
			int charaCnt = 6;
			dataList = new List<MstCharaData>();
			for ( int i = 1 ; i <= charaCnt ; i++ )
			{
				dataList.Add(Cache.mst.chara[i]);
			}

			// 最初の１体
			currentIdx = 0;
			isDirectionLeft = true;

			btnPrev.BtnInit(new BtnOption(OnPrev) , ButtonComponent.Trigger.OnClick);
			btnNext.BtnInit(new BtnOption(OnNext) , ButtonComponent.Trigger.OnClick);

			if ( null != swipeCard )
			{
				swipeCard.SetCallBack(OnPrev , OnNext);
			}

			AnimSetCharaView();
		}
	}

	/// <summary>
	/// 次のキャラへ
	/// </summary>
	protected override void OnNext()
	{
		isDirectionLeft = true;
		base.OnNext();
	}

	/// <summary>
	/// 前のキャラへ
	/// </summary>
	protected override void OnPrev()
	{
		isDirectionLeft = false;
		base.OnPrev();
	}

	/// <summary>
	/// 切り替えアニメーションを開始する
	/// </summary>
	protected override void SetView()
	{
		// OnNext and OnPrev set the flag before calling the base, whose SetView lands here, so
		// moving forward uses Out and moving back uses OutRight.
		if ( isDirectionLeft )
		{
			anim.SetTrigger("Out");
		}
		else
		{
			anim.SetTrigger("OutRight");
		}
	}

	/// <summary>
	/// 次のキャラに更新処理
	/// </summary>
	private void AnimSetCharaView()
	{
		MstCharaData mstChara = currentData;
		if ( null == mstChara )
		{
			return;
		}

		// old starts at 0, so on the first call both lines target tab 0 and it ends up turned on.
		tabs[old].GetComponent<SpriteAtlasUV>().spriteName = "scrol_toggle_off";
		tabs[currentIdx].GetComponent<SpriteAtlasUV>().spriteName = "scroll_toggle_on";
		old = currentIdx;

		gameImageView.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_LOADING , mstChara.charaId , OnLoadCharaImage);

		// テキストデータの追加
		UtilComponent.SetLabel(txtProfile , mstChara.profileText);
	}

	/// <summary>
	/// キャラ画像の読み込み完了時
	/// </summary>
	/// <param name="success"></param>
	private void OnLoadCharaImage(bool success)
	{
		// Clamp is applied only on success, so a failed load leaves the texture settings
		// untouched.
		if ( success )
		{
			(gameImageView.targetTexture.texture as Texture2D).wrapMode = TextureWrapMode.Clamp;
		}
	}

	/// <summary>
	/// アニメーションの終了時に呼ばれる
	/// </summary>
	private void AnimDidAppear()
	{
	}
}
