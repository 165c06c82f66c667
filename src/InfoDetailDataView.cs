/*
 * Fills an info detail page from one info record: an optional heading image, the title, the date,
 * and up to four image slots and four text slots. When the heading image is absent, a spacer is
 * shown in its place. Each slot is filled or hidden depending on whether its field holds a value,
 * and images wider than their layout are scaled down to fit.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 *	@brief	掲載情報
 */
public class InfoDetailDataView : PrefabBehaviour {

	/// <summary>
	/// 見出し画像
	/// </summary>
	[SerializeField] GameObject 	 headingImage	= null;
	[SerializeField] GameImageView   headGameImegeView  = null;
	[SerializeField] LayoutElement   headLayoutElement  = null;

	/// <summary>
	/// 見出しテキスト
	/// </summary>
	[SerializeField] Text  			 headingTxt	= null;
	/// <summary>
	/// 時間のテキスト
	/// </summary>
	[SerializeField] Text		     dayText  	= null;

	/// <summary>
	/// 空のObj
	/// </summary>
	[SerializeField] GameObject 	 topEmptyObj = null;

	private MstInfoData infoData;

	/// <summary>
	/// The four slot arrays are indexed 0 to 3, in parallel with the record's numbered fields 1 to
	/// 4.
	/// </summary>
	[SerializeField] GameObject[] 	 discriptObj	= new GameObject[4];
	[SerializeField] Text[]			 discriptTxt	= new Text[4];

	[SerializeField] GameObject[]	 imgObj			= new GameObject[4];
	[SerializeField] GameImageView[] gameImageView	= new GameImageView[4];
	[SerializeField] LayoutElement[] imgLayoutElement	= new LayoutElement[4];

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( MstInfoData data, float imageWidth ) {
		infoData = data;
		InitImage();
		InitDiscription();
	}

	/// <summary>
	/// 画像の設定
	/// </summary>
	private void InitImage() {
		// A null or empty banner means there is no heading image, so the spacer object is shown
		// instead.
		bool isHeadImage = !string.IsNullOrEmpty( infoData.banner );
		UtilComponent.SetActive( headingImage, isHeadImage );
		UtilComponent.SetActive( topEmptyObj, !isHeadImage );
		if ( isHeadImage ) {
			ImageRatio( headGameImegeView, headLayoutElement, infoData.banner );
		}

		ImageInit( infoData.image_path1, 0 );
		ImageInit( infoData.image_path2, 1 );
		ImageInit( infoData.image_path3, 2 );
		ImageInit( infoData.image_path4, 3 );

	}

	/// <summary>
	/// テキストの初期化
	/// </summary>
	private void InitDiscription() {
		UtilComponent.SetLabel( headingTxt, infoData.title );
		// Unlike the list row, this date format drops leading zeros on month and day.
		UtilComponent.SetLabel( dayText, infoData.openDate.ToString("yyyy/M/d HH:mm") );

		DiscInit( infoData.description1, 0 );
		DiscInit( infoData.description2, 1 );
		DiscInit( infoData.description3, 2 );
		DiscInit( infoData.description4, 3 );
	}

	/// <summary>
	/// The size is read from the target texture's rect right after the load is requested, so the
	/// result depends on that rect at that moment.
	/// </summary>
	private void ImageRatio(GameImageView view, LayoutElement le, string imgUrl ) {
		view.LoadImageName( imgUrl );

		// レイアウトの大きさに合わせる
		var tx = view.targetTexture.rectTransform.sizeDelta.x;
		var ty = view.targetTexture.rectTransform.sizeDelta.y;

		// 大きかったときの処理
		if ( tx > le.preferredWidth ) {
			ty = le.preferredWidth / tx * ty;
			tx = le.preferredWidth;
		}

		// The computed size is written into both the layout element and the view's RectTransform
		// so the two agree.
		le.preferredWidth = tx;
		le.preferredHeight = ty;
		( view.transform as RectTransform ).sizeDelta = new Vector2 ( le.preferredWidth, le.preferredHeight );
	}

	private void ImageInit(string url, int num ) {
		// Both null and the literal text NULL count as no value and hide the slot.
		if ( url != null && url != "NULL" ) {
			ImageRatio( gameImageView[num], imgLayoutElement[num], url );
		} else {
			UtilComponent.SetActive( imgObj[num], false );
		}
	}

	private void DiscInit(string dis, int num ) {
		if ( dis != null && dis != "NULL" ) {
			UtilComponent.SetLabel( discriptTxt[num], dis );
		} else {
			UtilComponent.SetActive( discriptObj[num], false );
		}
	}
}
