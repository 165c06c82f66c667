/*
 * A single banner tile that loads its image, sizes its layout to the loaded texture, and on tap
 * either runs a registered transition or opens an info detail modal for the banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerDataView : PrefabBehaviour {
	[SerializeField] ButtonComponent btnClick		= null;
	[SerializeField] GameImageView   imageView		= null;
	[SerializeField] LayoutElement   layoutElement	= null;	// layoutエレメント

	public MstBannerData mstBanner { get; private set; }

	/// 初期化
	public void Init( MstBannerData mstBanner ) {

		this.mstBanner = mstBanner;

		if ( btnClick != null ) {
			btnClick.BtnInit( OnClick, ButtonComponent.Trigger.OnClick );	// ボタンに遷移を付与する
		}

		this.imageView.LoadImageName( this.mstBanner.imagePath, SuccessLoadImage );
	}

	private void SuccessLoadImage( bool isSuccess ) {
		// The layout takes the texture size only after a successful load. On failure the earlier
		// minimum size stays.
		if ( isSuccess && layoutElement != null ) {
			layoutElement.minWidth	= this.imageView.textureSize.x;
			layoutElement.minHeight = this.imageView.textureSize.y;
		}
	}

	// ボタンが押された時に、バナーの詳細を見せる
	public void OnClick() {

		// Taps are ignored while the current panel reports that it is processing.
		if ( AppMgrs.page.currentPageInfo.currentPanel.IsProcess() ) {
			return;
		}

		if ( mstBanner == null ) {
			return;
		}

		/// バナー遷移が動画遷移だった場合
		if ( Cache.mst.frontTransition.ContainsKey( mstBanner.transitionId ) ) {
			AppMgrs.app.Transition( mstBanner.transitionId );
		} else if ( Cache.mst.info.ContainsKey( mstBanner.transitionInfoId ) ) { /// banner遷移が画像遷移だった場合
			AppMgrs.scene.ShowModal( new InfoDetailModalDisplayOption(
				"Prefabs/Modal/Info/InfoDetailModal",
				mstBanner.transitionInfoId
				));

		}
	}
}
