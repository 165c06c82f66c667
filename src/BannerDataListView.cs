/*
 * Builds a row of banner views from a list of banner master records and keeps a row of position
 * indicators in step with whichever banner is centered. When a looping center-on-child scroller is
 * attached, the banners are repeated so the scroller has enough children. Init creates the
 * children and the indicators, and the scroller then calls CenterChangedAction whenever the
 * centered child changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class BannerDataListView : ContentsBehaviour {

	public MstBannerData.DISPLAY_PLACE_ID placeId { get; private set; }

	[SerializeField] CenterOnChildLoop 	centerOnChild	 		= null;
	[SerializeField] Transform 			parentBanner			= null;

	[SerializeField] GameObject			prefabBannerPosition	= null;
	[SerializeField] Transform			parentBannerPosition 	= null;

	private BannerPosition[]			bannerPosition			= null;	// banner遷移のオブジェクト

	public void Init ( MstBannerData.DISPLAY_PLACE_ID placeId ) {
		this.Init( Cache.mst.GetBannerList( placeId ) );
	}

	public void Init( List<MstBannerData> dataList ) {
		UtilComponent.DestroyChildren( parentBanner );

		// This stays at one pass when there is no loop scroller. With one, InitLoopInfo picks the
		// count: for example 2 banners give Ceiling(3/2) = 2 copies, so 4 children are made.
		var replicationCount = 1;

		if ( centerOnChild != null ) {
			centerOnChild.InitLoopInfo( dataList.Count, this.CenterChangedAction  );
			replicationCount = centerOnChild.replicationCount;
		} 

		// An empty list hides the whole view, and the indicators show only when there is more than
		// one banner to page through.
		UtilComponent.SetActive( this, 0 < dataList.Count );
		UtilComponent.SetActive( parentBannerPosition, 1 < dataList.Count );

		this.bannerPosition		= new BannerPosition[dataList.Count];

		for ( int i = 0; i < replicationCount; ++i ){
			for ( int j = 0; j < dataList.Count; ++j ) {
				BannerDataView bannerDataView = PrefabBehaviour.Load<BannerDataView>( "Prefabs/Parts/Info/BannerDataView", parentBanner );
				bannerDataView.Init( dataList[j] );
				bannerDataView.name = j.ToString();

				bannerDataView.Show();

				// Indicators are made only on the first pass, so there is one per distinct banner
				// rather than one per copy, and the first one starts active.
				if ( prefabBannerPosition != null && i.Equals(0) ) {
					this.bannerPosition[j] = PrefabBehaviour.Load<BannerPosition>( prefabBannerPosition, parentBannerPosition );

					if ( this.bannerPosition[j] != null ) {
						this.bannerPosition[j].isActive = j.Equals(0);
					}
				}
			}
		}
	}

	/// 中央のオブジェクトが変わった時の処理
	private void CenterChangedAction( GameObject obj ) {

		if ( this.bannerPosition == null ) {
			return;
		}

		for ( int i = 0; i < this.bannerPosition.Length; ++i ) {
			if ( this.bannerPosition[i] != null ) {
				// currentIdx is already reduced modulo the banner count, so it matches an
				// indicator index even when the centered child is a copy.
				this.bannerPosition[i].isActive = i.Equals( centerOnChild.currentIdx );
			}
		}
	}
}
